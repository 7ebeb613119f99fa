/*
 * Creates each room UI window by pairing a window director with a matching builder and passing
 * this factory to the builder. The factory carries state shared by every window it creates. That
 * state is the operations, which UIClient sets before the first window opens, and the finish
 * callback given to the constructor. Windows are built on request, one method call per window.
 */
using System;
using UnityEngine;

namespace MyRoom
{
	public class UIFactory
	{
		private Operations m_operations;
		/// <summary>
		/// Only the constructor sets this, and the finished property exposes it read-only.
		/// </summary>
		private Action m_finished;

		public UIFactory(Action finished)
		{
			m_finished = finished;
		}

		public Operations operations
		{
			get
			{
				return m_operations;
			}
			set
			{
				m_operations = value;
			}
		}

		public Action finished
		{
			get
			{
				return m_finished;
			}
		}

		/// <summary>
		/// Each create method makes a new director and builder on every call, so no builder state
		/// carries over between windows.
		/// </summary>
		public HousingMenuWindow CreateHousingMenuWindow()
		{
			HousingMenuWindowDirector director = new HousingMenuWindowDirector();
			return director.Create(new HousingMenuWindowBuilder(this));
		}

		public FurnitureListWindow CreateFurnitureListWindow()
		{
			FurnitureListWindowDirector director = new FurnitureListWindowDirector();
			return director.Create(new FurnitureListWindowBuilder(this));
		}

		public FurnitureSaleWindow CreateFurnitureSaleWindow()
		{
			FurnitureSaleWindowDirector director = new FurnitureSaleWindowDirector();
			return director.Create(new FurnitureSaleWindowBuilder(this));
		}

		public FurnitureCategorySelectWindow CreateFurnitrueCategorySelectWindow()
		{
			FurnitureCategorySelectWindowDirector director = new FurnitureCategorySelectWindowDirector();
			return director.Create(new FurnitureCategorySelectWindowBuilder(this));
		}

		public FurnitureBuyWindow CreateFurnitureBuyWindow()
		{
			FurnitureBuyWindowDirector director = new FurnitureBuyWindowDirector();
			return director.Create(new FurnitureBuyWindowBuilder(this));
		}

		public FurnitureCreateMenuWindow CreateFurnitureCreateMenuWindow()
		{
			FurnitureCreateMenuWindowDirector director = new FurnitureCreateMenuWindowDirector();
			return director.Create(new FurnitrueCreateMenuWindowBuilder(this));
		}

		/// <summary>
		/// Builds the same FurnitureListWindow type as CreateFurnitureListWindow through the same
		/// director, but with CreateMenuFurnitureListWindowBuilder, so only the builder's steps
		/// differ.
		/// </summary>
		public FurnitureListWindow CreateCreateMenuFurnitureListWindowBuilder()
		{
			FurnitureListWindowDirector director = new FurnitureListWindowDirector();
			return director.Create(new CreateMenuFurnitureListWindowBuilder(this));
		}

		/// <summary>
		/// The category goes to the director alongside the builder, not into the builder itself.
		/// </summary>
		public CreateCategorySelectWindow CreateCreateCategorySelectWindow(MyRoomRecipeCategoryElement.CATEGORY category)
		{
			CreateCategorySelectWindowDirector director = new CreateCategorySelectWindowDirector();
			return director.Create(new CreateCategorySelectWindowBuilder(this),category);
		}

		public RecipeSelectWindow CreateRecipeSelectWindow()
		{
			RecipeSelectWindowDirector director = new RecipeSelectWindowDirector();
			return director.Create(new RecipeSelectWindowBuilder(this));
		}

		public DeliverWindow CreateDeliverWindow()
		{
			DeliverWindowDirector director = new DeliverWindowDirector();
			return director.Create(new DeliverWindowBuilder(this));
		}

		public RoomChangeMenuWindow CreateRoomChangeMenuWindow()
		{
			RoomChangeMenuWindowDirector director = new RoomChangeMenuWindowDirector();
			return director.Create(new RoomChangeMenuWindowBuilder(this));
		}

		public RoomBuyWindow CreateRoomBuyWindow()
		{
			RoomBuyWindowDirector director = new RoomBuyWindowDirector();
			return director.Create(new RoomBuyWindowBuilder(this));
		}

		/// <summary>
		/// Unlike most create methods here, this one hands the chosen room's meta data to the
		/// builder, and RoomChangeWindowDirector then asks that builder to set the room.
		/// </summary>
		public RoomChangeWindow CreateRoomChangeWindow(RoomBar.BarMetaData meta_data)
		{
			RoomChangeWindowDirector director = new RoomChangeWindowDirector();
			return director.Create(new RoomChangeWindowBuilder(this, meta_data));
		}

		public PermissionMenuWindow CreatePermissionMenuWindow()
		{
			PermissionMenuWindowDirector director = new PermissionMenuWindowDirector();
			return director.Create(new PermissionMenuWindowBuilder(this));
		}

		public PermissionEditWindow CreatePermissionEditWindow()
		{
			PermissionEditWindowDirector director = new PermissionEditWindowDirector();
			return director.Create(new PermissionEditWindowBuilder(this));
		}

		public PublishSettingWindow CreatePublishSettingWindow()
		{
			PublishSettingWindowDirector director = new PublishSettingWindowDirector();
			return director.Create(new PublishSettingWindowBuilder(this));
		}

		/// <summary>
		/// Returns whatever the director builds, and the factory keeps no reference to the window.
		/// </summary>
		public ModelRoomMenuWindow CreateModelRoomMenuWindow()
		{
			ModelRoomMenuWindowDirector director = new ModelRoomMenuWindowDirector();
			return director.Create(new ModelRoomMenuWindowBuilder(this));
		}
	}
}
