// Stand-in for iTween: only ShakePosition, as a component that jiggles its object for a while.
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 start, amount;
    float left;

    public static void ShakePosition(GameObject target, Vector3 amount, float time)
    {
        iTween shake = target.GetComponent<iTween>();
        // Repeated calls reuse one component and restart its timer, unlike iTween, which adds a
        // new tween per call.
        if (shake == null)
        {
            shake = target.AddComponent<iTween>();
            shake.start = target.transform.localPosition;
        }
        shake.amount = amount;
        shake.left = time;
    }

    void Update()
    {
        left -= Time.deltaTime;
        if (left > 0)
        {
            transform.localPosition = start + new Vector3(Random.Range(-amount.x, amount.x), Random.Range(-amount.y, amount.y), Random.Range(-amount.z, amount.z));
            return;
        }
        transform.localPosition = start;
        Destroy(this);
    }
}
