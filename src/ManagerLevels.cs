/*
 * Fills the playfield with bricks for the selected level by reading a binary level file from
 * Resources. CreateLevel first returns every active tagged brick to the shared pool in
 * ManagerGame. It then picks a numbered pack file or the arcade file and skips to the level's
 * record. Finally it places one pooled brick for each non-zero byte on a 10 by 20 grid. Awake must
 * run before CreateLevel is called through Instance.
 */
using System.IO;
using UnityEngine;

public class ManagerLevels : MonoBehaviour
{
    private static ManagerLevels instance;

    public static ManagerLevels Instance
    {
        get { return instance; }
    }

    public void Awake()
    {
        instance = this;
    }

    /**
     * Create all the level bricks
     */
    public void CreateLevel()
    {
        ManagerGame.Instance.unityAdsRetrys = 0;
        ManagerGame.Instance.TOP = 15.8f;
        //clear GameObject
        foreach (var brick in GameObject.FindGameObjectsWithTag("Cube"))
        {
            brick.SetActiveRecursively(false);
            ManagerGame.Instance.spawnerBricks.enqueue(brick);
            brick.GetComponent<Brick>().resetBrick();
        }

        string fileName = string.Empty;
        if (!ManagerGame.Instance.isArcade)
        {
            // Pack numbers are zero-based but file names are one-based and padded: current_pack 0
            // gives pack001, current_pack 9 gives pack010.
            fileName = "pack"
                       + (ManagerVars.Instance.current_pack < 9 ? "00" : ManagerVars.Instance.current_pack < 100 ? "0" : "")
                       + (ManagerVars.Instance.current_pack + 1);
        }
        else
        {
            fileName = "packArcade";
        }


        var asset = (TextAsset)Resources.Load(fileName);

        Stream mapData = new MemoryStream(asset.bytes);

        BinaryReader reader = new BinaryReader(mapData);

        var currentLevel = ManagerGame.Instance.isArcade ? 0 : ManagerVars.Instance.current_level;

        // One leading byte precedes the level records and is skipped.
        reader.ReadByte();

        // Each level is 200 bytes, one per cell, so level n starts at byte 1 + 200 * n; arcade
        // always reads the first record.
        for (var i = 0; i < currentLevel; i++)
            reader.ReadBytes(200);


        for (var i = 0; i < 200; i++)
        {
            // Cell i maps to column i % 10 and row i / 10, so i = 37 lands at x = 7, y = 3, placed
            // that many WIDTH and HEIGHT steps from LEFT and TOP.
            var x = i % 10;
            var y = i / 10;
            var value = reader.ReadByte();

            var position = new Vector3(ManagerGame.Instance.LEFT + x * ManagerGame.Instance.WIDTH,
                                       ManagerGame.Instance.TOP - y * ManagerGame.Instance.HEIGHT,
                                       0);

            var brick = ManagerGame.Instance.spawnerBricks.dequeue();
            var brickScript = brick.GetComponent<Brick>();

            brickScript.x = x;
            brickScript.y = y;

            // A byte of 0 means no brick; any other value v gives life v - 1, so v = 3 yields life
            // 2 and materials[2].
            if (value > 0)
            {
                brick.transform.position = position;
                brick.transform.rotation = Quaternion.identity;
                brickScript.life = value - 1;

                //Immortal
                if (value == 5)
                {
                    brickScript.immortal = true;
                    brickScript.life = 10;
                    Debug.Log("IMMORTAL");
                }
                else
                {
                    brickScript.immortal = false;
                }

                if (brickScript.life < 5)
                {
                    brick.GetComponent<Renderer>().material = ManagerGame.Instance.materials[brickScript.life];
                }
                else
                {
                    brick.GetComponent<Renderer>().material = ManagerGame.Instance.materials[4];
                }

                brick.transform.parent = ManagerGame.Instance.level.transform;

                brick.GetComponent<Collider>().enabled = true;
                brick.GetComponent<Collider>().isTrigger = false;
                brick.gameObject.SetActiveRecursively(true);
            }
            else
            {
                // Empty cells still consume a dequeued brick, which goes straight back to the pool
                // with life -1 so the pool keeps its size.
                brickScript.life = -1;
                brickScript.immortal = false;
                ManagerGame.Instance.spawnerBricks.enqueue(brick);
            }
        }
        
        reader.Close();
        mapData.Close();

    }

}
