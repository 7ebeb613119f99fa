/*
 * Fills one pet row on a result screen with an icon and rank stars, a lock mark, an experience
 * slider and a text panel listing name, level, experience percent and status bonuses. Awake
 * collects the star sprites under the rank grid, and the Element setter draws stars from the pet's
 * rank, so Awake has to run before either data method. SetBasePetData shows one pet plainly, all
 * in white. SetResultPetData sets a pet beside an earlier state of it and paints a higher level, a
 * changed exp percent and changed bonuses in red. Both are coroutines that read the pet and level
 * tables in GlobalResources and wait on CommonApi for status bonuses before writing the
 * description.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// モンスター獲得演出バー
/// </summary>
public class ResultPetBar : MonoBehaviour
{
    /// <summary>
    /// アセットパス
    /// </summary>
    public static readonly string BAR_RES_PATH = "ResultPanel/Prefab/ResultPetBar";

    [SerializeField] private UISprite spriteIcon;
    [SerializeField] private UISprite spriteIconFrame;
    [SerializeField] private UISlider sliderExp;
    [SerializeField] private UISprite spriteLockIcon;
    /// <summary>
    /// Receives the whole formatted description as the last step of each data method.
    /// </summary>
    [SerializeField] private ItemDescPanel panelStatusDesc;

    /// <summary>
    /// Each child is expected to carry the UISprite for one rank star; Awake reads them in child
    /// order.
    /// </summary>
    [SerializeField] private UIGrid gridRankRoot;

    /// <summary>
    /// Filled only in Awake and never grown afterwards, so its count caps how many stars can show.
    /// </summary>
    private List<UISprite> listStarIcon;
    /// <summary>
    /// Setting this repaints the icon and stars; a null value is stored but leaves the previous
    /// icon and stars on screen.
    /// </summary>
    public PetsElement Element {
        get { return this.petElement; }
        private set {
            this.petElement = value;
            if (this.petElement == null) {
                return;
            }
            // アイコンを設定する
            this.spriteIcon.spriteName = this.petElement.icon_path;
            var starNum = this.petElement.rank;
            var frameIndex = ItemData.CalcRankIconIndex(starNum);
            // startIndex is the number of stars shown within the current frame tier; for example,
            // if LankDispMax were 5 and CalcRankIconIndex gave 1 for rank 7, two stars would show.
            var startIndex = starNum - ItemData.LankDispMax * frameIndex;
            for (int i = 0; i < this.listStarIcon.Count; ++i) {
                // Stars from startIndex onward are hidden both as objects and as components, and
                // the continue skips the sprite name, so only shown stars get the tier's icon from
                // LankIconName.
                if (i < startIndex) {
                    this.listStarIcon[i].gameObject.SetActive(true);
                    this.listStarIcon[i].enabled = true;
                } else {
                    this.listStarIcon[i].gameObject.SetActive(false);
                    this.listStarIcon[i].enabled = false;
                    continue;
                }
                this.listStarIcon[i].spriteName = ItemData.LankIconName[frameIndex];
            }
        }
    }
    // モンスター情報
    private PetsElement petElement;
    /// <summary>
    /// The last pet passed to either data method; SetResultPetData reads its level again for the
    /// level color.
    /// </summary>
    private PetData petData;

    /// <summary>
    /// Builds listStarIcon before any Element assignment can use it, and starts with every star
    /// hidden.
    /// </summary>
    private void Awake() {
        listStarIcon = new List<UISprite>();
        for (var i = 0; i < gridRankRoot.transform.childCount; i++) {
            var starIcon = gridRankRoot.transform.GetChild(i).gameObject;
            var starSprite = starIcon.GetComponent<UISprite>();
            listStarIcon.Add(starSprite);
            starIcon.SetActive(false);
        }
    }
    
    /// <summary>
    /// 初期状態をセットする
    /// </summary>
    public IEnumerator SetBasePetData(PetData argPetData) {
        // The data is stored even when the early exit follows, so a pet number of zero or less
        // ends the coroutine at once and leaves the bar's visuals as they were.
        this.petData = argPetData;
        if (this.petData.pet_no <= 0) {
            yield break;
        }
        // データをとってくる
        var petElement = GlobalResources.GLOBAL_RESOURCES.petsData.find(this.petData.pet_no);
        this.Element = petElement;
        this.spriteLockIcon.enabled = this.petData.lock_flg;
        var currentLevel = GlobalResources.GLOBAL_RESOURCES.petLevelsData.find(petElement.exp_table_no, (short)this.petData.st_lv);
        // As in SetResultPetData, a pet at the highest level in its exp table has no next row and
        // shows 0 percent.
        var nextLevel = GlobalResources.GLOBAL_RESOURCES.petLevelsData.find(petElement.exp_table_no, (short)(this.petData.st_lv + 1));
        // gap is the exp from this level to the next; with total_exp 1000 here and 1300 at the
        // next, gap is 300, and st_exp 150 gives 50 percent and a slider value of 0.5. The int
        // cast truncates, so 299 of 300 shows 99.
        var gap = (nextLevel != null) ? nextLevel.total_exp - currentLevel.total_exp : 0;
        var expPer = (nextLevel != null) ? (int)((float)this.petData.st_exp / gap * 100) : 0;
        this.sliderExp.sliderValue = expPer / 100f;
        // ステータスを取得
        string statusStr = string.Empty;
        // Each nonzero bonus appends its localized label and value on its own line, in the order
        // hp, sp, str, vit, int, men, dex; zero bonuses and a missing response add nothing.
        PetGetStatusEffectResponse.Info? status = null;
        // This lookup is keyed by pet number and the stored level.
        yield return CommonApi.PetGetStatusEffectStart(
            (info) => {
                status = info;
                if (status.HasValue) {
                    {
                        var effect = status.Value;
                        if (effect.add_hp != 0) {
                            statusStr += string.Format(StringTable.GetStringTable(StringTable.TableData.BtlPetSkillHp)
                                + "{0}\n", effect.add_hp);
                        }
                    }
                    {
                        var effect = status.Value;
                        if (effect.add_sp != 0) {
                            statusStr += string.Format(StringTable.GetStringTable(StringTable.TableData.BtlPetSkillSp)
                                + "{0}\n", effect.add_sp);
                        }
                    }
                    {
                        var effect = status.Value;
                        if (effect.add_str != 0) {
                            statusStr += string.Format(StringTable.GetStringTable(StringTable.TableData.BtlPetSkillStr) + "{0}\n", effect.add_str);
                        }
                    }
                    {
                        var effect = status.Value;
                        if (effect.add_vit != 0) {
                            statusStr += string.Format(StringTable.GetStringTable(StringTable.TableData.BtlPetSkillVit)
                                + "{0}\n", effect.add_vit);
                        }
                    }
                    {
                        var effect = status.Value;
                        if (effect.add_int != 0) {
                            statusStr += string.Format(StringTable.GetStringTable(StringTable.TableData.BtlPetSkillInt)
                                + "{0}\n", effect.add_int);
                        }
                    }
                    {
                        var effect = status.Value;
                        if (effect.add_men != 0) {
                            statusStr += string.Format(StringTable.GetStringTable(StringTable.TableData.BtlPetSkillMen) + "{0}\n", effect.add_men);
                        }
                    }
                    {
                        var effect = status.Value;
                        if (effect.add_dex != 0) {
                            statusStr += string.Format(StringTable.GetStringTable(StringTable.TableData.BtlPetSkillDex) + "{0}\n", effect.add_dex);
                        }
                    }
                }
            },
            argPetData.pet_no,
            argPetData.st_lv);

        // The same layout as SetResultPetData fills (name, a color and value for level, a reset color,
        // a color and value for exp, a reset color, the status lines); nothing compared here, all white.
        var desc = string.Format(StringTable.GetStringTable(StringTable.TableData.BtlPetGetResultPetStatus), petElement.pet_name, "#FFFFFF", this.petData.st_lv, "#FFFFFF", "#FFFFFF", expPer, "#FFFFFF", statusStr);
        // statusStr is read only after the awaited call has finished, so it holds whatever the
        // callback appended by then.
        this.panelStatusDesc.SetDescText(desc);
    }

    /// <summary>
    ///  比較するモンスターのデータをセットする
    /// </summary>
    public IEnumerator SetResultPetData(PetData argPetData, PetData argCompareData) {
        // As in SetBasePetData, the data is kept but a pet number of zero or less ends the
        // coroutine before anything is drawn.
        this.petData = argPetData;
        if (this.petData.pet_no <= 0) {
            yield break;
        }
        var petElement = GlobalResources.GLOBAL_RESOURCES.petsData.find(this.petData.pet_no);
        this.Element = petElement;
        this.spriteLockIcon.enabled = this.petData.lock_flg;
        // 比較元となるデータ
        PetLevelsElement compareCurrentLevel = GlobalResources.GLOBAL_RESOURCES.petLevelsData.find(petElement.exp_table_no, (short)argCompareData.st_lv);
        PetLevelsElement compareNextLevel = GlobalResources.GLOBAL_RESOURCES.petLevelsData.find(petElement.exp_table_no, (short)(argCompareData.st_lv + 1));
        // Both stay 0 when the compare level has no next row, the same way expPer stays 0 for a
        // top-level pet.
        int compareGap = 0;
        int compareExpPer = 0;
        if (compareNextLevel != null) {
            compareGap = compareNextLevel.total_exp - compareCurrentLevel.total_exp;
            compareExpPer = (int)((float)argCompareData.st_exp / compareGap * 100);
        }

        //--- ステータスを取得
        PetGetStatusEffectResponse.Info? basePetStatus = null;
        // The compare state's bonuses are fetched first so basePetStatus is ready for the
        // comparisons in the second callback; if no info comes back it stays null and every bonus
        // line stays white.
        yield return CommonApi.PetGetStatusEffectStart(
            (info) => {
                if (info.HasValue) { basePetStatus = info.Value; }
            },
            argCompareData.pet_no,
            argCompareData.st_lv);

        var currentLevel = GlobalResources.GLOBAL_RESOURCES.petLevelsData.find(petElement.exp_table_no, (short)this.petData.st_lv);
        var nextLevel = GlobalResources.GLOBAL_RESOURCES.petLevelsData.find(petElement.exp_table_no, (short)(this.petData.st_lv + 1));
        int expPer = 0;
        if (nextLevel != null) {
            var gap = nextLevel.total_exp - currentLevel.total_exp;
            expPer = (int)((float)this.petData.st_exp / gap * 100);
            this.sliderExp.sliderValue = expPer / 100f;
        } else {
            this.sliderExp.sliderValue = 0;
        }

        string statusStr = string.Empty;
        string nomalColor = "#FFFFFF";
        string changeColor = "#FF0000";
        // This second call is made with the pet's pet_uid alone, a different argument set from the
        // compare lookup above.
        yield return CommonApi.PetGetStatusEffectStart(
            (info) => {
                var status = info;
                var methodCheck = false;
                string strColor;
                string menColor;
                string dexColor;
                string intColor;
                string vitColor;
                string spColor;
                string hpColor;
                if (status.HasValue) {
                    { // hp
                        var effect = status.Value;
                        if (effect.add_hp != 0) {
                            // A bonus is red only when the compare state has data and its value
                            // differs; a compare hp bonus of 10 and a new one of 12 gives a red
                            // 12. A bonus that fell to zero is not listed at all.
                            methodCheck = basePetStatus.HasValue && basePetStatus.Value.add_hp != status.Value.add_hp;
                            hpColor = methodCheck ? changeColor : nomalColor;
                            statusStr += string.Format(StringTable.GetStringTable(StringTable.TableData.BtlPetSkillHp) + "<color={0}>{1}</color>\n", hpColor, effect.add_hp, nomalColor);
                        }
                    }

                    { // sp
                        var effect = status.Value;
                        if (effect.add_sp != 0) {
                            methodCheck = basePetStatus.HasValue && basePetStatus.Value.add_sp != status.Value.add_sp;
                            spColor = methodCheck ? changeColor : nomalColor;
                            statusStr += string.Format(StringTable.GetStringTable(StringTable.TableData.BtlPetSkillSp) + "<color={0}>{1}</color>\n", spColor, effect.add_sp, nomalColor);
                        }
                    }

                    { // str
                        var effect = status.Value;
                        if (effect.add_str != 0) {
                            methodCheck = basePetStatus.HasValue && basePetStatus.Value.add_str != status.Value.add_str;
                            strColor = methodCheck ? changeColor : nomalColor;
                            statusStr += string.Format(StringTable.GetStringTable(StringTable.TableData.BtlPetSkillStr) + "<color={0}>{1}</color>\n", strColor, effect.add_str, nomalColor);
                        }
                    }

                    { // vit
                        var effect = status.Value;
                        if (effect.add_vit != 0) {
                            methodCheck = basePetStatus.HasValue && basePetStatus.Value.add_vit != status.Value.add_vit;
                            vitColor = methodCheck ? changeColor : nomalColor;
                            statusStr += string.Format(StringTable.GetStringTable(StringTable.TableData.BtlPetSkillVit) + "<color={0}>{1}</color>\n", vitColor, effect.add_vit, nomalColor);
                        }
                    }

                    {// int
                        var effect = status.Value;
                        if (effect.add_int != 0) {
                            methodCheck = basePetStatus.HasValue && basePetStatus.Value.add_int != status.Value.add_int;
                            intColor = methodCheck ? changeColor : nomalColor;
                            statusStr += string.Format(StringTable.GetStringTable(StringTable.TableData.BtlPetSkillInt) + "<color={0}>{1}</color>\n", intColor, effect.add_int, nomalColor);
                        }
                    }

                    { // men
                        var effect = status.Value;
                        if (effect.add_men != 0) {
                            methodCheck = basePetStatus.HasValue && basePetStatus.Value.add_men != status.Value.add_men;
                            menColor = methodCheck ? changeColor : nomalColor;
                            statusStr += string.Format(StringTable.GetStringTable(StringTable.TableData.BtlPetSkillMen) + "<color={0}>{1}</color>\n", menColor, effect.add_men, nomalColor);
                        }
                    }

                    { // dex
                        var effect = status.Value;
                        if (effect.add_dex != 0) {
                            methodCheck = basePetStatus.HasValue && basePetStatus.Value.add_dex != status.Value.add_dex;
                            dexColor = methodCheck ? changeColor : nomalColor;
                            statusStr += string.Format(StringTable.GetStringTable(StringTable.TableData.BtlPetSkillDex) + "<color={0}>{1}</color>\n", dexColor, effect.add_dex, nomalColor);
                        }
                    }
                }
            },
            argPetData.pet_uid);

        // Level turns red only when it rose, so an equal or lower level stays white, while exp
        // turns red on any change of percent, up or down; compare 40 percent and new 40 percent
        // after a level-up gives a red level and white exp.
        string levelColor = petData.st_lv > argCompareData.st_lv ? changeColor : nomalColor;
        string expColor = expPer != compareExpPer ? changeColor : nomalColor;

        // Same argument order as in SetBasePetData, with the computed colors in the level and exp
        // slots and white as the reset color after each.
        var desc = string.Format(StringTable.GetStringTable(StringTable.TableData.BtlPetGetResultPetStatus), petElement.pet_name, levelColor, this.petData.st_lv, nomalColor, expColor, expPer, nomalColor, statusStr);
        this.panelStatusDesc.SetDescText(desc);
    }
}
