/*
 * Scrolls and scales texture UVs over time for listed materials. If MaterialInstantiate is set,
 * Awake rebinds each entry's TargetMaterial to the renderer's own copy whose name is the entry's
 * name plus " (Instance)", so later writes go to that copy. Each frame Update calls
 * MaterialScrollData.Update on every entry in list order, which computes offset and scale from
 * Time.time and writes them into each named texture property.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UVScroller : MonoBehaviour
{
    #region private変数

    // SerializeFieldはinspectorからデータを設定できるようにするアトリビュート

    [SerializeField]
    private List<MaterialScrollData> m_MaterialScrollDatas = new List<MaterialScrollData>();

    //もし、Materialが修正を入れるのが好ましくない場合設定する
    //マテリアルを複製して修正する
    [SerializeField]
    private bool m_MateriaInstantiate = true;

    #endregion

    #region getter

    /// <summary>
    /// Returns the live list, so callers' edits change what is animated.
    /// </summary>
    public List<MaterialScrollData> MaterialScrollDatas 
    { get { return m_MaterialScrollDatas; } }

    public bool MaterialInstantiate
    {
        get
        {
            return m_MateriaInstantiate;
        }

        set
        {
            m_MateriaInstantiate = value;
        }
    }

    #endregion

    #region MonoBehaviour

    private void Awake()
    {
        // When false, entries keep their assigned materials and writes go to those materials
        // directly.
        if(MaterialInstantiate)
        {
            // Reading .materials copies them, and each copy is named after its source with
            // " (Instance)" added. That is why the lookup below compares against that suffix.
            Material[] materials = gameObject.GetComponent<Renderer>().materials;

            for (int i = 0; i < materials.Length; i++)
            {
                Material material = materials[i];

                // Find returns the first matching entry, so with duplicate entries only the first
                // is rebound.
                MaterialScrollData data = MaterialScrollDatas.Find((d) 
                    => d.TargetMaterial.name + " (Instance)" == material.name);

                // Entries with no matching copy keep their original material.
                if (data != null)
                {
                    data.TargetMaterial = material;
                }
            }
        }
    }

    private void Update()
    {
        MaterialScrollDatas.ForEach((data) =>
        {
            data.Update();
        });
    }
    #endregion

    //マテリアルのテクスチャUV情報を管理するデータ
    [Serializable]
    public class MaterialScrollData
    {
        #region private変数

        //直接Materialに触れる場合は複製される可能性があるのでテクスチャプロパティが見れる状態のMaterialを
        //指定する
        [SerializeField]
        private Material m_TargetMaterial;

        // Materialが持っているテクスチャ変数の名前を格納する
        [SerializeField]
        private List<string> m_TargetTextureNames = new List<string>();

        //offsetの値の推移値
        [SerializeField]
        private Vector2 m_OffsetAnimeValue = Vector2.zero;

        //scaleの値の推移値
        [SerializeField]
        private Vector2 m_ScaleAnimeValue = Vector2.one;

        #endregion

        #region public変数

        public Material TargetMaterial
        {
            get
            {
                return m_TargetMaterial;
            }

            set
            {
                m_TargetMaterial = value;
            }
        }

        public List<string> TargetTextureNames
        {
            get
            {
                return m_TargetTextureNames;
            }

            private set
            {
                m_TargetTextureNames = value;
            }
        }

        public Vector2 OffsetAnimeValue
        {
            get
            {
                return m_OffsetAnimeValue;
            }

            set
            {
                m_OffsetAnimeValue = value;
            }
        }

        public Vector2 ScaleAnimeValue
        {
            get
            {
                return m_ScaleAnimeValue;
            }

            set
            {
                m_ScaleAnimeValue = value;
            }
        }
        #endregion

        //内部関数

        //データにテクスチャ変数名を追加
        public bool AddTargetTexture(string texturePropertyName)
        {
            // Always returns true; duplicate names are allowed and simply written twice.
            TargetTextureNames.Add(texturePropertyName);

            return true;
        }

        //テクスチャ変数名を削除
        public void RemoveAtTargetTexture(int index)
        {
            // List.RemoveAt throws ArgumentOutOfRangeException for an index outside the list.
            TargetTextureNames.RemoveAt(index);
        }

        //ターゲットマテリアルテクスチャにkeyで指定したOffset推移を加える
        public void Update()
        {
            // Unity's implicit bool is false for a null or destroyed material, skipping the entry.
            if (TargetMaterial)
            {
                //OffsetのUV推移が０の場合では処理をしない
                if (OffsetAnimeValue != Vector2.zero)
                {
                    Vector2 newOffset;

                    // Uses absolute Time.time and wraps to one tile: at time 12.5 with speed 0.3,
                    // 3.75 % 1 gives 0.75; a negative speed yields values between -1 and 0.
                    newOffset.x = Time.time * OffsetAnimeValue.x % 1.0f;
                    newOffset.y = Time.time * OffsetAnimeValue.y % 1.0f;

                    TargetTextureNames.ForEach(textureName =>
                    {
                        // Null or empty names in the list are ignored.
                        if (!string.IsNullOrEmpty(textureName))
                            TargetMaterial.SetTextureOffset(textureName, newOffset);
                    });
                }

                if (m_ScaleAnimeValue != Vector2.one)
                {
                    Vector2 newScale;

                    // Not wrapped: scale grows linearly from zero, so speed (2, 1) at time 3 gives
                    // (6, 3).
                    newScale.x = Time.time * ScaleAnimeValue.x;
                    newScale.y = Time.time * ScaleAnimeValue.y;

                    TargetTextureNames.ForEach(textureName =>
                    {
                        if (!string.IsNullOrEmpty(textureName))
                            TargetMaterial.SetTextureScale(textureName, newScale);
                    });
                }
            }
        }

        //データのメタリアルと指定したメタリアルが同じかどうかを判定
        public bool CompareMaterial(Material material)
        {
            // Unity object equality, so after Awake rebinding only the instance copy matches, not
            // the source asset.
            return TargetMaterial == material;
        }

    }
}
