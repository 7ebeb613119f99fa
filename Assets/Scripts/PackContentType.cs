/*
 * Entry in a pack's contents, filled from a string dictionary in the same way as the product data.
 * product_id, icon_id and stack are parsed with int.TryParse and become 0 when missing or invalid.
 * The remaining fields, including game_id, refine, grade and slot, are kept as converted text.
 */
using System;
using UnityEngine;

[Serializable]
public class PackContentType
{
    public int product_id;
    public string name;
    /// <summary>
    /// Stored as text here, unlike the integer game_id, refine and slot fields in
    /// ACShopProductData, so comparing values across the two types needs a conversion.
    /// </summary>
    public string game_id;
    public int icon_id;
    public string refine;
    public string grade;
    public string slot;
    public string explain1;
    public string explain2;
    public string explain3;
    public int stack;

    public PackContentType()
    {

    }

    public PackContentType(CompactDictionary<string, string> dictionary)
    {
        // A null dictionary leaves the object as the parameterless constructor would, with every
        // field at its default.
        if (dictionary != null)
        {
            if (dictionary.ContainsKey("product_id")) int.TryParse(dictionary["product_id"], out product_id);
            if (dictionary.ContainsKey("name")) name = CommonApiBase.GetWebAPIResponseText(dictionary["name"]);
            if (dictionary.ContainsKey("game_id")) game_id = CommonApiBase.GetWebAPIResponseText(dictionary["game_id"]);
            if (dictionary.ContainsKey("icon_id")) int.TryParse(dictionary["icon_id"], out icon_id);
            if (dictionary.ContainsKey("refine")) refine = CommonApiBase.GetWebAPIResponseText(dictionary["refine"]);
            if (dictionary.ContainsKey("grade")) grade = CommonApiBase.GetWebAPIResponseText(dictionary["grade"]);
            if (dictionary.ContainsKey("slot")) slot = CommonApiBase.GetWebAPIResponseText(dictionary["slot"]);
            if (dictionary.ContainsKey("explain1")) explain1 = CommonApiBase.GetWebAPIResponseText(dictionary["explain1"]);
            if (dictionary.ContainsKey("explain2")) explain2 = CommonApiBase.GetWebAPIResponseText(dictionary["explain2"]);
            if (dictionary.ContainsKey("explain3")) explain3 = CommonApiBase.GetWebAPIResponseText(dictionary["explain3"]);
            if (dictionary.ContainsKey("stack")) int.TryParse(dictionary["stack"], out stack);
        }
    }

    public void SetParameters(CompactDictionary<string, string> dictionary)
    {
        
    }


}
