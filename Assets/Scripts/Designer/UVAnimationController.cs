/*
 * Animates texture offsets on a renderer's materials from per-clip curves. On Start it records the
 * start time and pairs each serialized clip with a material copy from the first Renderer found on
 * this object or its children, matched by name prefix. Each frame Update evaluates the clip's U
 * and V curves at the seconds since Start and writes them as the texture offset of the clip's
 * property. UVAnimationClip is the serialized record holding the two curves, the material to match
 * and the property name.
 */
using UnityEngine;

namespace Designer
{
    public class UVAnimationController : MonoBehaviour
    {
        #region private変数

        [Header("UVAnimationClip")]
        [SerializeField]
        private UVAnimationClip[] UVAnimationClips;

        //自信に保存しているマテリアル
        private Material[] instancedMaterials;

        /// <summary>
        /// Set once in Start, so curves start at zero: enabled at Time.time 5.0, at 6.5 the curves
        /// are read at 1.5.
        /// </summary>
        private float startTime;

        #endregion

        #region getter

        //アニメーション開始からの経過時間
        private float elapsedTime{
            get{ return Time.time - startTime; }
        }

        #endregion

        #region MonoBehaviour

        private void Start(){
            startTime = Time.time;

            //設定したマテリアルをインスタンス化する
            Material[] materials = GetComponentInChildren <Renderer>().materials;

            // Index-aligned with UVAnimationClips so Update can use the same index for clip and
            // material.
            instancedMaterials = new Material[UVAnimationClips.Length];

            //探したマテリアルと指定されたマテリアルが同じであればそのマテリアルを取得する
            for (int i = 0; i < UVAnimationClips.Length; i++) {
                for (int j = 0; j < materials.Length; j++) {

                    if(UVAnimationClips[i].material == null) continue;

                    // Prefix match because the copies from .materials carry a suffix after the
                    // source name; if several renderer materials match, the later one overwrites
                    // the slot.
                    if(materials[j].name.StartsWith(UVAnimationClips[i].material.name)){

                        instancedMaterials[i] = materials[j];
                    }
                }
            }
        }

        private void Update(){

            for (int i = 0; i < UVAnimationClips.Length; i++) {

                // A clip with no material, or with no matching renderer material, leaves its slot
                // null, and that clip is then skipped.
                if (instancedMaterials[i] == null) continue;
                // The offset is replaced, not accumulated: a curve value of 0.25 at this time
                // shifts the texture by a quarter.
                instancedMaterials[i].SetTextureOffset(
                    UVAnimationClips[i].TextureProperty,
                    new Vector2(UVAnimationClips[i].FadeCurve_U.Evaluate(elapsedTime), 
                    UVAnimationClips[i].FadeCurve_V.Evaluate(elapsedTime))
                );   
            }
        }
        #endregion
    }


    //1クリップあたりのデータ
    [System.Serializable]
    public class UVAnimationClip
    {
        #region private変数

        [SerializeField]
        [Header("アニメーションカーブ_U")]
        private AnimationCurve _fadeCurve_U;

        [SerializeField]
        [Header("アニメーションカーブ_V")]
        private AnimationCurve _fadeCurve_V;

        [Header("対象Material")]
        [SerializeField]
        private Material _material;

        [Header("Shaderのテクスチャプロパティ")]
        [SerializeField]
        private string _textureProperty;

        #endregion

        #region public変数

        public AnimationCurve FadeCurve_U
        {
            get
            {
                return _fadeCurve_U;
            }
        }

        public AnimationCurve FadeCurve_V
        {
            get
            {
                return _fadeCurve_V;
            }
        }

        /// <summary>
        /// Only a name template for matching in Start; the animated material is the renderer's
        /// copy.
        /// </summary>
        public Material material
        {
            get
            {
                return _material;
            }
        }

        public string TextureProperty{
            get{
                return _textureProperty;
            }
        }

        #endregion
    }

}
