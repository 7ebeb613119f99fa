/*
 * Holds the gacha lineup split into eleven lists by kind, plus one free entry, and keeps it in
 * step with the shop's clock. SetData swaps in a whole new lineup and at once drops entries whose
 * purchase end date has been reached, judged against the shop manager's start time. Lookups by
 * gacha id or by gacha_icon_id2 walk the lists in a fixed order and return the first hit.
 * ReplaceInfo and RemoveInfo patch a single entry where it already sits. The campaign, ticket and
 * furniture getters hide furniture-category entries until is_opened_myroom is true.
 */
using System.Collections.Generic;

public class GachaInfoDatas
{
    /// <summary>
    /// Nothing in this class writes this field; SetData refreshes only Revision.
    /// </summary>
    public string SaveDataVersion;
    /// <summary>
    /// Overwritten by each SetData call with the rev argument, with no check against the previous
    /// value.
    /// </summary>
    public string Revision;
    /// <summary>
    /// Each list object is created once and never reassigned, only cleared and refilled, so a
    /// reference to it stays tied to this instance across SetData calls.
    /// </summary>
    public List<GachaDetailInfo> AvatarDetails = new List<GachaDetailInfo>();
    public List<GachaDetailInfo> EquipDetails = new List<GachaDetailInfo>();
    public List<GachaDetailInfo> ItemDetails = new List<GachaDetailInfo>();
    public List<GachaDetailInfo> PetDetails = new List<GachaDetailInfo>();
    public List<GachaDetailInfo> CampaignDetails = new List<GachaDetailInfo>();
    public List<GachaDetailInfo> TicketDetails = new List<GachaDetailInfo>();
    public List<GachaDetailInfo> BeginnerDetails = new List<GachaDetailInfo>();
    public List<GachaDetailInfo> EventDetails = new List<GachaDetailInfo>();
    public List<GachaDetailInfo> VoiceDetails = new List<GachaDetailInfo>();
    public List<GachaDetailInfo> EmotionDetails = new List<GachaDetailInfo>();
    public List<GachaDetailInfo> FurnitureDetails = new List<GachaDetailInfo>();
    /// <summary>
    /// Kept outside the lists: both lookups check it last and only when it is non-null, while the
    /// purchase-end filter, ReplaceInfo and RemoveInfo never touch it.
    /// </summary>
    public GachaDetailInfo FreeDetailInfo;
    /// <summary>
    /// While false, the three filtered getters leave out entries whose IsFurnitureCategory returns
    /// true; SetData sets it from its last argument.
    /// </summary>
    public bool is_opened_myroom;

    /// <summary>
    /// Replaces the whole lineup by clearing each list and refilling it from the matching array;
    /// List.AddRange throws on a null array, which leaves the lists before it already replaced and
    /// the rest unchanged.
    /// </summary>
    public void SetData(string rev, GachaDetailInfo[] ava, GachaDetailInfo[] equ, GachaDetailInfo[] item,
        GachaDetailInfo[] pet, GachaDetailInfo[] cam, GachaDetailInfo[] ticket, GachaDetailInfo[] beg,
        GachaDetailInfo[] evt, GachaDetailInfo[] voice, GachaDetailInfo[] emotion, GachaDetailInfo[] furniture,
        GachaDetailInfo free, bool is_opened_myroom)
    {
        Revision = rev;
        AvatarDetails.Clear();
        AvatarDetails.AddRange(ava);
        EquipDetails.Clear();
        EquipDetails.AddRange(equ);
        ItemDetails.Clear();
        ItemDetails.AddRange(item);
        PetDetails.Clear();
        PetDetails.AddRange(pet);
        CampaignDetails.Clear();
        CampaignDetails.AddRange(cam);
        TicketDetails.Clear();
        TicketDetails.AddRange(ticket);
        BeginnerDetails.Clear();
        BeginnerDetails.AddRange(beg);
        EventDetails.Clear();
        EventDetails.AddRange(evt);
        VoiceDetails.Clear();
        VoiceDetails.AddRange(voice);
        EmotionDetails.Clear();
        EmotionDetails.AddRange(emotion);
        FurnitureDetails.Clear();
        FurnitureDetails.AddRange(furniture);
        FreeDetailInfo = free;
        this.is_opened_myroom = is_opened_myroom;

        // Runs last so expired entries from the new arrays are dropped before any getter sees
        // them; it reads AcShopManager.Inst, which must exist by this point.
        UpdateByPurchaseEndDate();
    }

    public GachaDetailInfo[] GetCampaignDetails()
    {
        // Both branches build a new array, so callers can change the result without touching
        // CampaignDetails; with the room closed, FindAll keeps the non-furniture entries in their
        // original order.
        return is_opened_myroom
            ? CampaignDetails.ToArray()
            : CampaignDetails.FindAll(detail => !detail.IsFurnitureCategory()).ToArray();
    }

    public GachaDetailInfo[] GetTicketDetails()
    {
        // Same rule as GetCampaignDetails, applied to TicketDetails.
        return is_opened_myroom
            ? TicketDetails.ToArray()
            : TicketDetails.FindAll(detail => !detail.IsFurnitureCategory()).ToArray();
    }

    public GachaDetailInfo[] GetFurnitureDetails()
    {
        // Same rule again; with the room closed, only FurnitureDetails entries that are not of the
        // furniture category come back, and an empty array is possible.
        return is_opened_myroom
            ? FurnitureDetails.ToArray()
            : FurnitureDetails.FindAll(detail => !detail.IsFurnitureCategory()).ToArray();
    }

    /// <summary>
    /// Searches Avatar, Equip, Item, Pet, Campaign, Beginner, Event, Voice, Emotion and Furniture
    /// lists in that order, then the free entry, and returns the first entry whose gacha_id equals
    /// id, so an id repeated across lists resolves to the earliest list.
    /// </summary>
    public GachaDetailInfo GetInfo(int id)
    {
        foreach (var info in AvatarDetails)
        {
            if (info.gacha_id == id)
            {
                return info;
            }
        }

        foreach (var info in EquipDetails)
        {
            if (info.gacha_id == id)
            {
                return info;
            }
        }

        foreach (var info in ItemDetails)
        {
            if (info.gacha_id == id)
            {
                return info;
            }
        }

        foreach (var info in PetDetails)
        {
            if (info.gacha_id == id)
            {
                return info;
            }
        }

        foreach (var info in CampaignDetails)
        {
            if (info.gacha_id == id)
            {
                return info;
            }
        }

        foreach (var info in BeginnerDetails)
        {
            if (info.gacha_id == id)
            {
                return info;
            }
        }

        foreach (var info in EventDetails)
        {
            if (info.gacha_id == id)
            {
                return info;
            }
        }

        foreach (var info in VoiceDetails)
        {
            if (info.gacha_id == id)
            {
                return info;
            }
        }

        foreach (var info in EmotionDetails)
        {
            if (info.gacha_id == id)
            {
                return info;
            }
        }

        foreach (var info in FurnitureDetails)
        {
            if (info.gacha_id == id)
            {
                return info;
            }
        }

        // The null check is needed because FreeDetailInfo is whatever SetData was given and may be
        // null.
        if (FreeDetailInfo != null && FreeDetailInfo.gacha_id == id)
        {
            return FreeDetailInfo;
        }

        // No match in any searched place gives null, so callers must check before use.
        return null;
    }

    /// <summary>
    /// Same order and first-hit rule as GetInfo, but matches on gacha_icon_id2, so two entries
    /// sharing an icon id give back only the one from the earlier list.
    /// </summary>
    public GachaDetailInfo GetInfoByIconID(int icon_id)
    {
        foreach (var info in AvatarDetails)
        {
            if (info.gacha_icon_id2 == icon_id)
            {
                return info;
            }
        }

        foreach (var info in EquipDetails)
        {
            if (info.gacha_icon_id2 == icon_id)
            {
                return info;
            }
        }

        foreach (var info in ItemDetails)
        {
            if (info.gacha_icon_id2 == icon_id)
            {
                return info;
            }
        }

        foreach (var info in PetDetails)
        {
            if (info.gacha_icon_id2 == icon_id)
            {
                return info;
            }
        }

        foreach (var info in CampaignDetails)
        {
            if (info.gacha_icon_id2 == icon_id)
            {
                return info;
            }
        }

        foreach (var info in BeginnerDetails)
        {
            if (info.gacha_icon_id2 == icon_id)
            {
                return info;
            }
        }

        foreach (var info in EventDetails)
        {
            if (info.gacha_icon_id2 == icon_id)
            {
                return info;
            }
        }

        foreach (var info in VoiceDetails)
        {
            if (info.gacha_icon_id2 == icon_id)
            {
                return info;
            }
        }

        foreach (var info in EmotionDetails)
        {
            if (info.gacha_icon_id2 == icon_id)
            {
                return info;
            }
        }

        foreach (var info in FurnitureDetails)
        {
            if (info.gacha_icon_id2 == icon_id)
            {
                return info;
            }
        }

        if (FreeDetailInfo != null && FreeDetailInfo.gacha_icon_id2 == icon_id)
        {
            return FreeDetailInfo;
        }

        return null;
    }

    /// <summary>
    /// Swaps in detail for the first existing entry with the same gacha_id, trying the lists in the
    /// GetInfo order and then TicketDetails; a null detail is ignored.
    /// </summary>
    public void ReplaceInfo(GachaDetailInfo detail)
    {
        if (detail == null)
        {
            return;
        }

        if (ReplaceIn(AvatarDetails, detail))
        {
            return;
        }

        if (ReplaceIn(EquipDetails, detail))
        {
            return;
        }

        if (ReplaceIn(ItemDetails, detail))
        {
            return;
        }

        if (ReplaceIn(PetDetails, detail))
        {
            return;
        }

        if (ReplaceIn(CampaignDetails, detail))
        {
            return;
        }

        if (ReplaceIn(BeginnerDetails, detail))
        {
            return;
        }

        if (ReplaceIn(EventDetails, detail))
        {
            return;
        }

        if (ReplaceIn(VoiceDetails, detail))
        {
            return;
        }

        if (ReplaceIn(EmotionDetails, detail))
        {
            return;
        }

        if (ReplaceIn(FurnitureDetails, detail))
        {
            return;
        }

        // If no list holds the id, nothing is added and the call has no effect; the new entry is
        // also not checked against its purchase end date.
        ReplaceIn(TicketDetails, detail);
    }

    /// <summary>
    /// Replaces in place, so the entry keeps its position in the list; returns true at the first
    /// match, leaving any later duplicates untouched.
    /// </summary>
    private static bool ReplaceIn(List<GachaDetailInfo> details, GachaDetailInfo detail)
    {
        for (var i = 0; i < details.Count; i++)
        {
            if (details[i].gacha_id == detail.gacha_id)
            {
                details[i] = detail;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Removes at most one entry: the first match in the first list, in the ReplaceInfo order, that
    /// holds gacha_id; an unknown id changes nothing.
    /// </summary>
    public void RemoveInfo(int gacha_id)
    {
        if (RemoveFrom(AvatarDetails, gacha_id))
        {
            return;
        }

        if (RemoveFrom(EquipDetails, gacha_id))
        {
            return;
        }

        if (RemoveFrom(ItemDetails, gacha_id))
        {
            return;
        }

        if (RemoveFrom(PetDetails, gacha_id))
        {
            return;
        }

        if (RemoveFrom(CampaignDetails, gacha_id))
        {
            return;
        }

        if (RemoveFrom(BeginnerDetails, gacha_id))
        {
            return;
        }

        if (RemoveFrom(EventDetails, gacha_id))
        {
            return;
        }

        if (RemoveFrom(VoiceDetails, gacha_id))
        {
            return;
        }

        if (RemoveFrom(EmotionDetails, gacha_id))
        {
            return;
        }

        if (RemoveFrom(FurnitureDetails, gacha_id))
        {
            return;
        }

        RemoveFrom(TicketDetails, gacha_id);
    }

    /// <summary>
    /// Returning right after RemoveAt means the shift of later indices never matters; any later
    /// entries with the same id stay in the list.
    /// </summary>
    private static bool RemoveFrom(List<GachaDetailInfo> details, int gacha_id)
    {
        for (var i = 0; i < details.Count; i++)
        {
            if (details[i].gacha_id == gacha_id)
            {
                details.RemoveAt(i);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Drops every entry whose purchase end date is set and already reached; entries with no end
    /// date never expire here. SetData calls it, and it may be called again later to prune as time
    /// passes.
    /// </summary>
    public void UpdateByPurchaseEndDate()
    {
        // The shop manager's start time is the reference point, so results change only when that
        // value changes, not with the wall clock.
        var now = AcShopManager.Inst.acShopStartTime;
        var validDetails = new List<GachaDetailInfo>();
        foreach (var avaDetail in AvatarDetails)
        {
            // Removal is inclusive: with an end date of 12:00 and now at 12:00, now >= end holds
            // and the entry is skipped, while an end of 12:01 keeps it.
            if (avaDetail.purchase_end_date.HasValue &&
                now >= avaDetail.purchase_end_date.GetValueOrDefault())
            {
                continue;
            }

            validDetails.Add(avaDetail);
        }

        // Clearing and refilling the same list object, rather than assigning validDetails, keeps
        // the field's list reference the same.
        AvatarDetails.Clear();
        AvatarDetails.AddRange(validDetails);
        // The one buffer is reused for every list, so it has to be emptied after each copy or the
        // next list would inherit the entries kept here.
        validDetails.Clear();
        foreach (var equDetail in EquipDetails)
        {
            if (equDetail.purchase_end_date.HasValue &&
                now >= equDetail.purchase_end_date.GetValueOrDefault())
            {
                continue;
            }

            validDetails.Add(equDetail);
        }

        EquipDetails.Clear();
        EquipDetails.AddRange(validDetails);
        validDetails.Clear();
        foreach (var itemDetail in ItemDetails)
        {
            if (itemDetail.purchase_end_date.HasValue &&
                now >= itemDetail.purchase_end_date.GetValueOrDefault())
            {
                continue;
            }

            validDetails.Add(itemDetail);
        }

        ItemDetails.Clear();
        ItemDetails.AddRange(validDetails);
        validDetails.Clear();
        foreach (var petDetail in PetDetails)
        {
            if (petDetail.purchase_end_date.HasValue &&
                now >= petDetail.purchase_end_date.GetValueOrDefault())
            {
                continue;
            }

            validDetails.Add(petDetail);
        }

        PetDetails.Clear();
        PetDetails.AddRange(validDetails);
        validDetails.Clear();
        foreach (var campaignDetail in CampaignDetails)
        {
            if (campaignDetail.purchase_end_date.HasValue &&
                now >= campaignDetail.purchase_end_date.GetValueOrDefault())
            {
                continue;
            }

            validDetails.Add(campaignDetail);
        }

        CampaignDetails.Clear();
        CampaignDetails.AddRange(validDetails);
        validDetails.Clear();
        // TicketDetails is filtered in this pass as well, so expired ticket entries also vanish
        // from GetTicketDetails.
        foreach (var ticketDetail in TicketDetails)
        {
            if (ticketDetail.purchase_end_date.HasValue &&
                now >= ticketDetail.purchase_end_date.GetValueOrDefault())
            {
                continue;
            }

            validDetails.Add(ticketDetail);
        }

        TicketDetails.Clear();
        TicketDetails.AddRange(validDetails);
        validDetails.Clear();
        foreach (var beginningerDetail in BeginnerDetails)
        {
            if (beginningerDetail.purchase_end_date.HasValue &&
                now >= beginningerDetail.purchase_end_date.GetValueOrDefault())
            {
                continue;
            }

            validDetails.Add(beginningerDetail);
        }

        BeginnerDetails.Clear();
        BeginnerDetails.AddRange(validDetails);
        validDetails.Clear();
        foreach (var eventDetail in EventDetails)
        {
            if (eventDetail.purchase_end_date.HasValue &&
                now >= eventDetail.purchase_end_date.GetValueOrDefault())
            {
                continue;
            }

            validDetails.Add(eventDetail);
        }

        EventDetails.Clear();
        EventDetails.AddRange(validDetails);
        validDetails.Clear();
        foreach (var voiceDetail in VoiceDetails)
        {
            if (voiceDetail.purchase_end_date.HasValue &&
                now >= voiceDetail.purchase_end_date.GetValueOrDefault())
            {
                continue;
            }

            validDetails.Add(voiceDetail);
        }

        VoiceDetails.Clear();
        VoiceDetails.AddRange(validDetails);
        validDetails.Clear();
        foreach (var emotionDetail in EmotionDetails)
        {
            if (emotionDetail.purchase_end_date.HasValue &&
                now >= emotionDetail.purchase_end_date.GetValueOrDefault())
            {
                continue;
            }
            
            validDetails.Add(emotionDetail);
        }

        EmotionDetails.Clear();
        EmotionDetails.AddRange(validDetails);
        validDetails.Clear();
        foreach (var furnitureDetail in FurnitureDetails)
        {
            if (furnitureDetail.purchase_end_date.HasValue &&
                now >= furnitureDetail.purchase_end_date.GetValueOrDefault())
            {
                continue;
            }

            validDetails.Add(furnitureDetail);
        }

        FurnitureDetails.Clear();
        FurnitureDetails.AddRange(validDetails);
        // After the last list the buffer is empty again, and the lists keep only entries that are
        // still purchasable, in their original order.
        validDetails.Clear();
    }
}
