/*
 * Serializable containers that JsonUtility fills from a localization JSON file: one array of
 * key/value items, which LocalizationController copies into a dictionary.
 */
using System;
using UnityEngine;

[Serializable]
public class LocalizationData
{
    #region Fields 
    /// <summary>
    /// The serialized field name is the JSON property name, so the file's top-level object must
    /// hold a "localizedItems" array.
    /// </summary>
    [SerializeField]private LocalizationItem[] localizedItems;    
    #endregion

    #region Properties
    public LocalizationItem[] LocalizedItems { get => localizedItems; set => localizedItems = value; }
    #endregion
}

[Serializable]
public class LocalizationItem
{
    #region Fields 
    [SerializeField]
    private string key;
    [SerializeField]
    private string value; 
    #endregion

    #region Properties
    public string Key { get => key; set => key = value; }

    public string Value { get => value; set => this.value = value; }
    #endregion
}
