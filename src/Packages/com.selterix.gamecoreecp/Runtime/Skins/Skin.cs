/*
 * Defines the serializable base data every skin shares, and SkinInfo, which pairs a skin with an
 * integer id.
 */
using System;
using UnityEngine;

[Serializable]
public abstract class Skin
{
    [SerializeField]
    private string name;
    /// <summary>
    /// Set at runtime through the ListId setter rather than only by serialization.
    /// </summary>
    [SerializeField, ReadOnly]
    private int listId;
    [SerializeField]
    private GameObject shopModelPrefab;

    /// <summary>
    /// Skins default to available unless cleared in the inspector.
    /// </summary>
    [SerializeField]
    private bool available = true;

    public string Name
    {
        get { return name; }
    }

    public bool Available
    {
        get { return available; }
    }

    public GameObject ShopModelPrefab
    {
        get { return shopModelPrefab; }
    }

    public int ListId
    {
        get { return listId; }
        set { listId = value; }
    }
}

public class SkinInfo
{
    private Skin skin;
    private int id;

    public SkinInfo(Skin skin, int id)
    {
        this.skin = skin;
        this.id = id;
    }

    public Skin Skin
    {
        get { return skin; }
    }

    public int Id
    {
        get { return id; }
    }
}
