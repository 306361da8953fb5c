/*
 * Serializable menu entry holding display text, a bundle flag and load and filter state, sortable
 * by ordinal comparison of menuText.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;

[System.Serializable]
public class LoaderMenuItem : IComparable
{
    public string menuText;
    public bool isBundle;
    public string translation;
    public Texture2D picture;
    public bool isLoaded;
    public bool isFiltered;

    public LoaderMenuItem(string _menuText, bool _isBundle)
    {
        menuText = string.Empty;
        translation = string.Empty;
        menuText = _menuText;
        isBundle = _isBundle;
    }

    public virtual int CompareTo(object obj)
    {
        // A null argument makes this item compare greater, so nulls sort first; a non-null object
        // that is not a LoaderMenuItem throws instead of comparing.
        bool isEqual = RuntimeServices.EqualityOperator(obj, null);
        if (isEqual)
        {
            return 1;
        }
        LoaderMenuItem loaderItem = obj as LoaderMenuItem;
        if (!RuntimeServices.EqualityOperator(loaderItem, null))
        {
            return string.CompareOrdinal(menuText, loaderItem.menuText);
        }
        throw new ArgumentException("Object is not a LoaderMenuItem");
    }
}
