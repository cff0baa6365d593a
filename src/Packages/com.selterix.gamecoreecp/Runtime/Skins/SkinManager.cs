using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Handles all things skin.
/// For now there is only one type of skin handled in this manager.
/// </summary>
public class SkinManager : MonoBehaviour
{
    /// <summary>
    /// Skin granted on first launch. Random grants and AnyTextureSkinsLeft never consider index 0.
    /// </summary>
    public const int INIT_STARTING_SKIN_INDEX = 1;

    public Action<TextureSkin> OnNewTextureSkinEarned;
    public Action<TextureSkin> OnNewTextureSkinApplied;

    [SerializeField]
    private Texture2D[] textureAtlas;
    [SerializeField]
    private TextureSkin[] textureSkins;
    [Header("Texture Skins")]
    [SerializeField]
    private int rows = 4;
    [SerializeField]
    private int columns = 4;
    [SerializeField]
    private float dimensionX = 0.2f;	//225 / 1125
    [SerializeField]
    private float dimensionY = 0.7f;	// 250 / 350

    [Header("Pricing")]
    [SerializeField]
    private int skinPrice = 500;
    [SerializeField]
    private int skinPriceBox = 200;

    private int currentTextureSkinIndex;
    private bool firstStartup = true;

    public static SkinManager Instance;

    public int CurrentTextureSkinIndex
    {
        get
        {
            return currentTextureSkinIndex;
        }
        private set
        {
            currentTextureSkinIndex = value;
        }
    }

    private void InitializeTextureSkins()
    {
        GenerateTextureSkinOffsets();
    }

    /// <summary>
    /// Previews a texture skin.
    /// </summary>
    /// <param name="id">ID of skin to preview.</param>
    public void PreviewTextureSkin(int id)
    {
        if(OnNewTextureSkinApplied != null)
        {
            OnNewTextureSkinApplied(GetTextureSkin(id));
        }
    }

    /// <summary>
    /// Applies (selects) a texture skin.
    /// </summary>
    /// <param name="id">ID of skin to apply.</param>
    public void ApplyTextureSkin(int id)
    {
        // -1 is treated as no selection and leaves the current skin unchanged.
        if (id == -1)
            return;

        currentTextureSkinIndex = id;
        PlayerPrefs.SetInt("KSD1", CurrentTextureSkinIndex);

        PreviewTextureSkin(id);
    }

    /// <summary>
    /// Buys a texture skin.
    /// </summary>
    /// <param name="id">ID of skin to buy.</param>
    public void BuyTextureSkin(int id)
    {
        // Ownership is keyed by the skin Name, and only the key's presence is checked. Two skins
        // with the same Name therefore share ownership, and renaming a skin drops it.
        PlayerPrefs.SetString("Texture" + textureSkins[id].Name, "Bought");
        // Buying selects the skin in memory, but the selection is saved only by ApplyTextureSkin.
        CurrentTextureSkinIndex = id;

        if (OnNewTextureSkinEarned != null)
        {
            OnNewTextureSkinEarned(textureSkins[id]);
        }

        Debug.Log("Bought skin at index: " + id + " with name: " + textureSkins[id].Name);
    }

    /// <summary>
    /// Gets current texture skin.
    /// </summary>
    public TextureSkin GetCurrentTextureSkin()
    {
        return textureSkins[CurrentTextureSkinIndex];
    }

    /// <summary>
    /// Gets a texture skin.
    /// </summary>
    /// <param name="id">ID of skin.</param>
    public TextureSkin GetTextureSkin(int id)
    {
        return textureSkins[id];
    }

    /// <summary>
    /// Gets all available texture skins.
    /// </summary>
    public List<SkinInfo> GetAvailableTextureSkins()
    {
        List<SkinInfo> availableSkins = new List<SkinInfo>();

        for (int i = 0; i < textureSkins.Length; i++)
        {
            if (textureSkins[i].Available)
            {
                // ListId equals the array index once offsets are generated. The list position
                // differs from it whenever an unavailable skin is skipped.
                availableSkins.Add(new SkinInfo(textureSkins[i], textureSkins[i].ListId));
            }
        }

        return availableSkins;
    }

    /// <summary>
    /// Checks for ownership of a texture skin.
    /// </summary>
    /// <param name="id">ID of skin to check for</param>
    public bool GotTextureSkin(int id)
    {
        return PlayerPrefs.HasKey("Texture" + textureSkins[id].Name);
    }

    /// <summary>
    /// Checks if a texture skin is available for purchase.
    /// </summary>
    /// <param name="id">ID of skin to check for.</param>
    public bool TextureSkinAvailable(int id)
    {
        return textureSkins[id].Available;
    }

    /// <summary>
    /// Checks if any texture skins are available for purchase.
    /// </summary>
    public bool AnyTextureSkinsLeft()
    {
        // Starts at 1, so index 0 never counts as a skin left to get.
        for (int i = 1; i < textureSkins.Length; i++)
        {
            if (!GotTextureSkin(i) && TextureSkinAvailable(i))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Get a random texture skin.
    /// Won't give the player a skin that he already owns, or if the skin is currently not available.
    /// </summary>
    public void GetRandomTextureSkin()
    {
        if (!AnyTextureSkinsLeft())
        {
            Debug.Log("No more texture skins");
            return;
        }

        // Starts at a random index from 1 and walks forward, wrapping past the end back to 1.
        // AnyTextureSkinsLeft above guarantees a match, so the loop ends. For example, with 5
        // skins and index 4 owned, the walk goes 4, then 0, then 1.
        int rndId = UnityEngine.Random.Range(1, textureSkins.Length);
        while (!TextureSkinAvailable(rndId) || GotTextureSkin(rndId))
        {
            rndId++;
            rndId %= textureSkins.Length;
            if (rndId < 1)
            {
                rndId = 1;
            }
        }

        // Grants and selects the skin without charging any price.
        BuyTextureSkin(rndId);
    }

    /// <summary>
    /// Gets the total amount of texture skins.
    /// </summary>
    public int GetTotalTextureSkinCount()
    {
        // Index 0 is counted here when available, unlike in AnyTextureSkinsLeft.
        int availableCount = 0;
        for (int i = 0; i < textureSkins.Length; i++)
        {
            if (TextureSkinAvailable(i))
            {
                availableCount++;
            }
        }
        //Minus 1 due to first startup skin
        return availableCount - 1;
    }

    /// <summary>
    /// Gets total amount of texture skins player owns.
    /// </summary>
    public int GetOwnedTextureSkinCount()
    {
        int ownedCount = 0;
        for (int i = 0; i < textureSkins.Length; i++)
        {
            // The starting skin counts once it is owned.
            if (GotTextureSkin(i) && TextureSkinAvailable(i))
            {
                ownedCount++;
            }
        }

        return ownedCount;
    }

    /// <summary>
    /// Gets texture atlas for dynamic usage.
    /// </summary>
    public UnityEngine.Texture GetTextureAtlas(int index)
    {
        return textureAtlas[index];
    }

    /// <summary>
    /// Generates texture offset from atlas.
    /// </summary>
    private void GenerateTextureSkinOffsets()
    {
        // Lays skins out on an atlas grid with rows cells across and columns cells down. Each cell
        // is offset by dimensionX by dimensionY. With rows and columns of 4, id 5 gets offset
        // (0.2, 0.7). Ids from 16 onward repeat those positions, because k does not enter the
        // offset.
        int id = 0;
        for (int k = 0; k < textureSkins.Length; k++)
        {
            for (int j = 0; j < columns; j++)
            {
                for (int i = 0; i < rows; i++)
                {
                    id = i + rows * (j + columns * k);
                    if (id >= textureSkins.Length)
                    {
                        // This break exits only the innermost loop. The outer loops continue, but
                        // every later pass breaks at once.
                        break;
                    }

                    Vector2 offset = new Vector2(i * dimensionX, j * dimensionY);
                    textureSkins[id].SetTextureOffset(offset);
                    textureSkins[id].ListId = id;
                }
            }
        }
    }

    public int SkinPrice
    {
        get
        {
            return skinPrice;
        }
        private set
        {
            skinPrice = value;
        }
    }

    public bool FirstStartup
    {
        get { return firstStartup; }
        private set { firstStartup = value; }
    }

    public int SkinPriceBox
    {
        get
        {
            return skinPriceBox;
        }
    }

    private void Awake()
    {
        Instance = this;
        Initialize();
    }

    private void Initialize()
    {
        // The key defaults to 1, so a fresh install counts as the first startup.
        FirstStartup = (PlayerPrefs.GetInt("FDHNER", 1) == 1 ? true : false);
        // ListIds and offsets must be set before LoadSelectedSkins notifies listeners.
        InitializeTextureSkins();
        LoadSelectedSkins();

        // Added after LoadSelectedSkins, so the skin applied at startup is not logged as
        // SkinSelected.
        OnNewTextureSkinApplied += (TextureSkin skin) =>
        {
            GameAnalyticsController.Instance.LogCustomEvent("SkinSelected", skin.ListId);
        };
    }

    public void LoadSelectedSkins()
    {
        if (FirstStartup)
        {
            // Records ownership of the starting skin. The flag is cleared afterwards, so this runs
            // only once.
            BuyTextureSkin(INIT_STARTING_SKIN_INDEX);
            CurrentTextureSkinIndex = INIT_STARTING_SKIN_INDEX;
            PlayerPrefs.SetInt("FDHNER", 0);
        }
        else
        {
            // Falls back to the starting skin when no selection has been saved.
            CurrentTextureSkinIndex = PlayerPrefs.GetInt("KSD1", INIT_STARTING_SKIN_INDEX);
        }

        // Also saves the selection and notifies listeners. Listeners that subscribe after this
        // Awake miss this first notification.
        ApplyTextureSkin(CurrentTextureSkinIndex);
    }

    public int GetTotalSkinCount()
    {
        return GetTotalTextureSkinCount();
    }

    public int GetTotalOwnedSkinCount()
    {
        return GetOwnedTextureSkinCount();
    }

    public bool AnySkinsUnlocked()
    {
        int ownedAllSkins = GetOwnedTextureSkinCount();

        // The starting skin is owned after the first startup, so more than 1 means some other skin
        // was gained.
        return ownedAllSkins > 1;
    }
}
