using UnityEngine;

//	script attaché à l'objet buleltb
//   - se déplace et disparait s'il dépasse la limite haute

public class Bullet : MonoBehaviour {

	
	void Update () {
		
		transform.Translate(new Vector2(0,-0.4f*Time.deltaTime*50));
		if(transform.position.y>17){
			ManagerGame.Instance.spawnerBullets.enqueue(gameObject);
			gameObject.SetActiveRecursively(false);
		}
	}
}
