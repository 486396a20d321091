/*
 * Holds the settings of a lock: its LockType, the sprites for its field, a grid position, a needed
 * score and lists of related blocks. The field shape comes from static 0/1 grids in which 1 marks
 * a covered cell.
 */
using UnityEngine;
using System.Collections.Generic;

public class LockDoor : MonoBehaviour
{
    public enum LockType
    {
        Key = 0,
        Score = 1,
    }

    public enum FieldType
    {
        //□□
        //□□
        Square2 = 0,
        
        //□□□
        //□□□
        //□□□
        Square3 = 1,
        
        // ○
        //○○○
        // ○
        Cross3 = 2,
        
        //○ ○ ○
        // ○○○
        //○○○○○
        // ○○○
        //○ ○ ○

        Cross4 = 3,
    }


    public LockType lockType;
    public UISprite lockFieldSpriteBase;
    public List<UISprite> lockFieldSpriteList = new List<UISprite>();

    public FieldType fieldType;
    private static readonly int[,] square2Field = new int[2, 2] 
    { 
        { 1, 1 }, 
        { 1, 1 } 
    };

    private static readonly int[,] square3Field = new int[3, 3] 
    { 
        { 1, 1, 1 }, 
        { 1, 1, 1 }, 
        { 1, 1, 1 } 
    };

    private static readonly int[,] cross3Field = new int[3, 3]
    { 
        { 0, 1, 0 }, 
        { 1, 1, 1 }, 
        { 0, 1, 0 } 
    };
    private static readonly int[,] cross4Field = new int[5, 5]
    { 
        { 1, 0, 1, 0, 1 }, 
        { 0, 1, 1, 1, 0 }, 
        { 1, 1, 1, 1, 1 }, 
        { 0, 1, 1, 1, 0 }, 
        { 1, 0, 1, 0, 1 } 
    };

    /// <summary>
    /// The order matches the FieldType values, so fieldList[(int)fieldType] gives the grid. Square2
    /// covers 4 cells, Square3 covers 9, Cross3 covers 5 and Cross4 covers 17.
    /// </summary>
    public static readonly List<int[,]> fieldList = new List<int[,]>()
    { 
        square2Field,
        square3Field, 
        cross3Field, 
        cross4Field 
    };

    public int x;
    public int y;
    public List<Block> effectBlockList = new List<Block>();
    public Block startBlock;

    public List<Block> doorBlockList = new List<Block>();

    public int needScore;
}
