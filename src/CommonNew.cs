/*
 * Shared UI helpers. Three static StringBuilders are handed out already emptied. A grey-scale swap
 * gives a UISprite a copy of its atlas whose material uses the "Unlit/GreyScale" shader. The grey
 * atlas objects are cached by atlas name, so sprites from the same atlas share one grey copy.
 */
using System.Collections.Generic;
using System.Text;

using UnityEngine;
using System;

public class CommonNew : SingleInstance<CommonNew>
{
    static StringBuilder strBuilder = new StringBuilder();
    static StringBuilder strBuilder1 = new StringBuilder();
    static StringBuilder strBuilder2 = new StringBuilder();
    /// <summary>
    /// Each read empties the builder, so all callers share one buffer. Convert the result to a
    /// string before the same property is read again, or the text is wiped.
    /// </summary>
    public static StringBuilder StrBuilder
    {
        get
        {
            strBuilder.Remove(0, strBuilder.Length);
            return strBuilder;
        }
    }

    public static StringBuilder StrBuilder1
    {
        get
        {
            strBuilder1.Remove(0, strBuilder1.Length);
            return strBuilder1;
        }
    }

    public static StringBuilder StrBuilder2
    {
        get
        {
            strBuilder2.Remove(0, strBuilder2.Length);
            return strBuilder2;
        }
    }


    Dictionary<string, GameObject> GlayObjectDic = new Dictionary<string, GameObject>();

    public void SetGlaySprite(UISprite sprite)
    {
        if (sprite.atlas == null)
        {
            return;
        }

        // The cache is not trimmed entry by entry. Once it holds more than 10 atlases it is
        // emptied in full and rebuilt on demand.
        if (GlayObjectDic.Count > 10)
        {
            GlayObjectDic.Clear();
        }

       
        // Keyed by the atlas's ToString text, so two atlases with the same text share one grey
        // copy.
        string key = sprite.atlas.ToString();

        GameObject outValue;
        GlayObjectDic.TryGetValue(key, out outValue);

        Material material = new Material(sprite.atlas.spriteMaterial);
        material.shader = Shader.Find("Unlit/GreyScale");

        // This is also true when an entry exists but its GameObject has been destroyed, since
        // Unity objects compare equal to null after destruction. The stale key is removed before
        // re-adding.
        if(outValue == null)
        {
            // 이전 오브젝트가 사라진 상태

            GlayObjectDic.Remove(key);

            // The new atlas object reuses the original sprite list and only swaps in the
            // grey-shader material, so sprite names still resolve.
            outValue = new GameObject();
            outValue.AddComponent<UIAtlas>();
            outValue.GetComponent<UIAtlas>().spriteMaterial = material;
            outValue.GetComponent<UIAtlas>().spriteList = sprite.atlas.spriteList;


            WeakReference wr = new WeakReference(outValue);
            GameObject gameObject = wr.Target as GameObject;

            GlayObjectDic.Add(sprite.atlas.ToString(), gameObject);
        }

        // The sprite now points at the grey atlas. Restoring colour requires assigning the
        // original atlas back.
        sprite.atlas = outValue.GetComponent<UIAtlas>();
    }

}
