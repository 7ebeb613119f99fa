/*
 * Builds the fixed list of element bars for the element menu. Each Update replaces the array with
 * seven new entries, one per element type, in a fixed order.
 */
namespace MobBook {
    public class ElementListAcquisition : IElementListAcquisition {
        ElementBar.BarMetaData[] m_elements;

        /// <summary>
        /// Null until Update first runs; the shared array is returned, not a copy.
        /// </summary>
        public ElementBar.BarMetaData[] elements {
            get => m_elements;
        }

        public void Update() {
            m_elements = new ElementBar.BarMetaData[]{
                new ElementBar.BarMetaData(ElementType.Fire),
                new ElementBar.BarMetaData(ElementType.Water),
                new ElementBar.BarMetaData(ElementType.Grass),
                new ElementBar.BarMetaData(ElementType.Wind),
                new ElementBar.BarMetaData(ElementType.Light),
                new ElementBar.BarMetaData(ElementType.Dark),
                new ElementBar.BarMetaData(ElementType.Neutralism)
            };
        }
    }
}
