/*
 * Shows one craftable recipe in a highlightable list; setting MetaData looks up recipe_id and
 * shows the name of the item it creates.
 */
using UnityEngine;

namespace MyRoom {
	public class RecipeBar : HighlightBarBase {
		[SerializeField] private UILabel m_name_label;

		private BarMetaData m_meta_data;

		public RecipeBar() {
		}

		public override object MetaData {
			get {
				return m_meta_data;
			}
			set {
				m_meta_data = (BarMetaData)value;

				var recipe = GlobalResources.GLOBAL_RESOURCES.myRoomRecipeData.Find(m_meta_data.recipe_id);
				// An unknown recipe_id leaves the label unchanged.
				if (recipe != null) { 
					m_name_label.text = recipe.create_item_name;
				}
			}
		}

		public class BarMetaData {
			public int recipe_id;
			/// <summary>
			/// Material rows for this recipe, held in RecipeMaterialBar's metadata form; this bar
			/// does not read them.
			/// </summary>
			public RecipeMaterialBar.BarMetaData[] deliver_infos;

			public BarMetaData() {
			}

			public BarMetaData(int recipe_id, RecipeMaterialBar.BarMetaData[] deliver_infos) {
				this.recipe_id = recipe_id;
				this.deliver_infos = deliver_infos;
			}
		}
	}
}
