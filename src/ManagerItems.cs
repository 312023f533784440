/*
 * Builds, once at Start, a fixed table of nine pickup items and exposes the component through a
 * static Instance. Each item pairs one value of the types enum with an in-game material and a HUD
 * material, both taken from the inspector arrays at the same position. Other code should read the
 * items array only after Start has run.
 */
using UnityEngine;

public class ManagerItems : MonoBehaviour
{
    /// <summary>
    /// Set only in Start, so Instance returns null to any caller that runs before this component's
    /// Start.
    /// </summary>
    private static ManagerItems instance;

    /// <summary>
    /// Both material arrays are read in enum order at indices 0 to 8, so each needs at least nine
    /// entries or createItems throws an index error.
    /// </summary>
    public Material[] materialsIG;
    
    public Material[] materialsHUD;

    public ClassItem[] items;
    
    public int COUNT_TYPES;

	public enum types
    {
        BONUS_MULTIBALL,
        BONUS_FIRE,
        BONUS_ENLARGE,
        MALUS_SMALL,
        BONUS_GLUE,
        BONUS_SAVER,
        MALUS_INVERSE,
        BONUS_SHOOT,
        MALUS_RENFORCE
    }

    /// <summary>
    /// Describes one pickup: material comes from materialsIG and materialHUD from materialsHUD, at
    /// the same index as the item's slot.
    /// </summary>
    public class ClassItem
    {
        public ManagerItems.types type;
        public Material material;
        public Material materialHUD;
        public int index;
    }

    public static ManagerItems Instance
    {
        get
        {
            return instance;
        }
    }

    void Start()
    {
        instance = this;
            
        createItems();
    }

    void Update()
    {
    }

    void createItems()
    {
        // Slot k holds the enum value whose ordinal is k, so items[(int)t] finds the entry for
        // type t; reordering the enum or the material arrays breaks that match.
        items = new ClassItem[9];

       
        ClassItem item1 = new ClassItem();
        item1.type = types.BONUS_MULTIBALL;
        item1.material = materialsIG[0];
        item1.materialHUD = materialsHUD[0];

        items[0] = item1;


        ClassItem item2 = new ClassItem();
		item2.type = types.BONUS_FIRE;
        item2.material = materialsIG[1];
        item2.materialHUD = materialsHUD[1];

        items[1] = item2;

        ClassItem item3 = new ClassItem();
		item3.type = types.BONUS_ENLARGE;
        item3.material = materialsIG[2];
        item3.materialHUD = materialsHUD[2];

        items[2] = item3;

        ClassItem item4 = new ClassItem();
		item4.type = types.MALUS_SMALL;
        item4.material = materialsIG[3];
        item4.materialHUD = materialsHUD[3];

        items[3] = item4;

        ClassItem item5 = new ClassItem();
		item5.type = types.BONUS_GLUE;
        item5.material = materialsIG[4];
        item5.materialHUD = materialsHUD[4];

        items[4] = item5;

        ClassItem item6 = new ClassItem();
		item6.type = types.BONUS_SAVER;
        item6.material = materialsIG[5];
        item6.materialHUD = materialsHUD[5];

        items[5] = item6;

        ClassItem item7 = new ClassItem();
		item7.type = types.MALUS_INVERSE;
        item7.material = materialsIG[6];
        item7.materialHUD = materialsHUD[6];

        items[6] = item7;

        ClassItem item8 = new ClassItem();
		item8.type = types.BONUS_SHOOT;
        item8.material = materialsIG[7];
        item8.materialHUD = materialsHUD[7];

        items[7] = item8;
        
        ClassItem item9 = new ClassItem();
		item9.type = types.MALUS_RENFORCE;
        item9.material = materialsIG[8];
        item9.materialHUD = materialsHUD[8];

        items[8] = item9;
    }
}
