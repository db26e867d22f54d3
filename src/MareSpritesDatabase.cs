/*
 * Loads four sprite sets from Resources subfolders into static arrays on Awake, so any script can
 * read them without a reference.
 */
using UnityEngine;

public class MareSpritesDatabase : MonoBehaviour
{
    private const string BANGS_FOLDER_NAME = "Bangs";
    private const string MANE_BACKS_FOLDER_NAME = "Mane_Backs";
    private const string TAILS_FOLDER_NAME = "Tails";
    private const string CUTIEMARK_FOLDER_NAME = "Cutiemarks";

    /// <summary>
    /// Empty rather than null when a folder holds no sprites.
    /// </summary>
    public static Sprite[] Bangs { get; private set; }
    public static Sprite[] ManeBacks { get; private set; }
    public static Sprite[] Tails { get; private set; }
    public static Sprite[] Cutiemark { get; private set; }

    private void Awake()
    {
        // The null checks let later instances reuse arrays that are already loaded instead of
        // loading again.
        if (Bangs == null)
        {
            Bangs = Resources.LoadAll<Sprite>(BANGS_FOLDER_NAME);
        }

        if (ManeBacks == null)
        {
            ManeBacks = Resources.LoadAll<Sprite>(MANE_BACKS_FOLDER_NAME);
        }

        if (Tails == null)
        {
            Tails = Resources.LoadAll<Sprite>(TAILS_FOLDER_NAME);
        }

        if (Cutiemark == null)
        {
            Cutiemark = Resources.LoadAll<Sprite>(CUTIEMARK_FOLDER_NAME);
        }
    }
}
