using MyRoomEnter;

namespace MyRoom
{
	/// <summary>
	/// オペレーションのファクトリ
	/// </summary>
	public interface IOperationFactory
	{
		/// <summary>
		/// 家具リスト取得
		/// </summary>
		IFurnitureListAcquisition CreateFurnitureListAcquisition();

		/// <summary>
		/// 購入カテゴリー一覧取得(MyRoomAffiliate)　
		/// </summary>
		IFurnitureCategoryListAcquisition CreatePurchaseCategoryListAcquisition();

		/// <summary>
		/// 家具リスト取得(MyRoomAffiliate)　
		/// </summary>
		IFurnitureProductListAcquisition CreateFurniureProductListAcquisition();

		/// <summary>
		/// 所持金の取得
		/// </summary>
		IPossessionMoneyAcquisition CreatePossessionMoneyAcquisition();

		/// <summary>
		/// 家具パレットリスト情報の取得
		/// </summary>
		ILevelAcquisition CreateHousingLevelAcquisition();

		/// <summary>
		/// 「家具の量」「レベルアップの必要素材量」を取得する。
		/// </summary>
		IFurnitureWarehouseStackAcquisition CreateFurnitureWarehouseStackAcquisition();


		/// <summary>
		/// 作成レシピ一覧取得(MyRoomAffiliate)
		/// </summary>
		ICreateingRecipeListAcquisition CreateCreatingRecipeListAcquisition();

		/// <summary>
		/// 作成カテゴリー一覧取得(MyRoomAffiliate)
		/// </summary>
		ICreateCategoryListAcquisition CreateCreateCategoryListAcquisition();

		/// <summary>
		/// レシピ一覧取得(MyRoomAffiliate)
		/// </summary>
		IRecipeListAcquisition CreateRecipeListAcquisition();

		/// <summary>
		/// 配達物リスト取得(MyRoomAffiliate)
		/// </summary>
		IDeliverItemListAcquisition CreateDeliverItemListAcquisition();

		/// <summary>
		/// 模様替え可能か否かの取得
		/// </summary>
		IChangeRoomListAcquisition CreateChangeRoomListAcquisition();

		/// <summary>
		/// 購入済みルームか否かの取得
		/// </summary>
		IPurchaseRoomListAcquisition CreatePurchaseRoomListAcquisition();

		/// <summary>
		/// 承認済みリスト
		/// </summary>
		IApprovedListAcquisition CreateApprovedListAcquisition();

	    /// <summary>
	    /// 倉庫家具購入時の準備作業に使う家具一覧取得(MyRoomAffiliate)
	    /// </summary>
	    IFurnitureListAcquisition CreateGarageFurnitureAcquisition();

		/// <summary>
		/// 各種権限の制限情報の取得
		/// </summary>
		IPermissionLimitAcquisition CreatePermissionLimitAcquisition();

		/// <summary>
		/// 家具ステータスのプレビュー情報ファクトリ
		/// </summary>
		IStatusPreviewInfoFactory CreateFurnitureStatusPreviewInfoFactory();

		/// <summary>
		/// モデルルームの購入されたルーム情報の取得
		/// </summary>
		IModelRoomListAcquisition CreateModelRoomListAcquisition();

		/// <summary>
		/// 家具の購入の管理
		/// </summary>
		IFurnitureBuyManager CreateFurnitureBuyManager();

		/// <summary>
		/// 家具作成依頼の管理
		/// </summary>
		ICreateFurnitureAcceptManager CreateCreateFurnitureAcceptManager();

		/// <summary>
		/// 販売中の家具作成の管理
		/// </summary>
		IFurnitureCreateManager CreateFurnitureCreateManager();

		/// <summary>
		/// 配達物受け取りの管理
		/// </summary>
		IDeliverManager CreateDeliverManager();

		/// <summary>
		/// オプションルーム購入の管理
		/// </summary>
		IRoomBuyManager CreateRoomBuyManager();

		/// <summary>
		/// 模様替え可能な時の処理　
		/// </summary>
		IRoomChangeManager CreateRoomChangeManager();

		/// <summary>
		/// 家具を販売するオペレーション
		/// </summary>
		GuildRoom.IFurnitureSaleManager CreateFurnitureSaleManager();

		/// <summary>
		/// GoLayoutマップを取得するオペレーション生成
		/// </summary>
		GuildRoom.IGoLayoutMapManager CreateGoLayoutMapManager();

		/// <summary>
		/// 権限の管理
		/// </summary>
		IPermissionManager CreatePermissionManager();

		/// <summary>
		/// 権限付与の判定設定の管理　
		/// </summary>
		IPublishSettingManager CreatePublishSettingManager();

		/// <summary>
		/// ルーム入室の管理
		/// </summary>
		IRoomEnterManager CreateRoomEnterManager();

		/// <summary>
		/// 他の人のマイルームへ移動
		/// </summary>
		IGoModelRoomManager CreateGoModelRoomManager();
	}

	/// <summary>
	/// オペレーションファクトリ
	/// </summary>
	public class OperationFactory : IOperationFactory
	{
		/// <summary>
		/// 家具リスト取得
		/// </summary>
		public IFurnitureListAcquisition CreateFurnitureListAcquisition()
		{
			// Each call returns a new instance and nothing is cached, so two callers never share
			// one operation object.
			return new FurnitureListAcquisition();
		}

		/// <summary>
		/// 購入カテゴリー一覧取得(MyRoomAffiliate)　
		/// </summary>
		public IFurnitureCategoryListAcquisition CreatePurchaseCategoryListAcquisition()
		{
			// Returns the purchase category list acquisition for the shop.
			return new PurchaseCategoryListAcquisition();
		}

		/// <summary>
		/// 家具リスト取得(MyRoomAffiliate)　
		/// </summary>
		public IFurnitureProductListAcquisition CreateFurniureProductListAcquisition()
		{
			// The interface method's name is spelled CreateFurniureProductListAcquisition, and
			// this implementation must keep that exact name to satisfy it.
			return new FurnitureProductListAcquisition();
		}

		/// <summary>
		/// 所持金の取得
		/// </summary>
		public IPossessionMoneyAcquisition CreatePossessionMoneyAcquisition()
		{
			// Returns a new acquisition for the money the player holds.
			return new PossessionMoneyAcquisition();
		}

		/// <summary>
		/// 家具パレットリスト情報の取得
		/// </summary>
		public ILevelAcquisition CreateHousingLevelAcquisition()
		{
			// The method is named for housing level, but it returns ILevelAcquisition; the summary
			// describes it as furniture palette list information.
			return new HousingLevelAcquisition();
		}

		/// <summary>
		/// 「家具の量」「レベルアップの必要素材量」を取得する。
		/// </summary>
		public IFurnitureWarehouseStackAcquisition CreateFurnitureWarehouseStackAcquisition()
		{
			// Returns the operation that fetches furniture quantities and the materials needed to
			// level up.
			return new FurnitureWarehouseStackAcquisition();
		}


		/// <summary>
		/// 作成レシピ一覧取得(MyRoomAffiliate)
		/// </summary>
		public ICreateingRecipeListAcquisition CreateCreatingRecipeListAcquisition()
		{
			// The interface is spelled ICreateingRecipeListAcquisition, and this signature has to
			// match it as written.
			return new CreatingRecipeListAcquisition();
		}

		/// <summary>
		/// 作成カテゴリー一覧取得(MyRoomAffiliate)
		/// </summary>
		public ICreateCategoryListAcquisition CreateCreateCategoryListAcquisition()
		{
			// Returns a new acquisition for the crafting category list.
			return new CreateCategoryListAcquisition();
		}

		/// <summary>
		/// レシピ一覧取得(MyRoomAffiliate)
		/// </summary>
		public IRecipeListAcquisition CreateRecipeListAcquisition()
		{
			// Returns a new acquisition for the recipe list.
			return new RecipeListAcquisition();
		}

		/// <summary>
		/// 配達物リスト取得(MyRoomAffiliate)
		/// </summary>
		public IDeliverItemListAcquisition CreateDeliverItemListAcquisition()
		{
			// Returns a new acquisition for the list of items waiting for delivery.
			return new DeliverItemListAcquisition();
		}

		/// <summary>
		/// 模様替え可能か否かの取得
		/// </summary>
		public IChangeRoomListAcquisition CreateChangeRoomListAcquisition()
		{
			// Returns the operation that reports whether the room can be redecorated.
			return new ChangeRoomListAcquisition();
		}

		/// <summary>
		/// 購入済みルームか否かの取得
		/// </summary>
		public IPurchaseRoomListAcquisition CreatePurchaseRoomListAcquisition()
		{
			// Returns the operation that reports whether a room has already been bought.
			return new PurchaseRoomListAcquisition();
		}

		/// <summary>
		/// 承認済みリスト
		/// </summary>
		public IApprovedListAcquisition CreateApprovedListAcquisition()
		{
			// Returns a new acquisition for the approved list.
			return new ApprovedListAcquisition();
		}

		/// <summary>
		/// 倉庫家具購入時の準備作業に使う家具一覧取得(MyRoomAffiliate)
		/// </summary>
		public IFurnitureListAcquisition CreateGarageFurnitureAcquisition()
		{
            // This has the same return type as CreateFurnitureListAcquisition but a different
            // class, so a caller that holds only the interface cannot tell the garage list from
            // the normal list.
            return new GarageFurnitureAcquisition();
		}

		/// <summary>
		/// 各種権限の制限情報の取得
		/// </summary>
		public IPermissionLimitAcquisition CreatePermissionLimitAcquisition()
		{
			// Returns a new acquisition for the limits placed on each permission.
			return new PermissionLimitAcquisition();
		}

		/// <summary>
		/// 家具ステータスのプレビュー情報ファクトリ
		/// </summary>
		public IStatusPreviewInfoFactory CreateFurnitureStatusPreviewInfoFactory()
		{
			// Returns a factory for preview information on furniture status, not an operation.
			return new FurnitureStatusPreviewInfoFactory();
		}

		/// <summary>
		/// モデルルームの購入されたルーム情報の取得
		/// </summary>
		public IModelRoomListAcquisition CreateModelRoomListAcquisition()
		{
			// Returns the operation for the rooms bought in model rooms.
			return new ModelRoomListAcquisition();
		}

		/// <summary>
		/// 家具の購入の管理
		/// </summary>
		public IFurnitureBuyManager CreateFurnitureBuyManager()
		{
			// Returns a new manager for buying furniture.
			return new FurnitureBuyManager();
		}

		/// <summary>
		/// 家具作成依頼の管理
		/// </summary>
		public ICreateFurnitureAcceptManager CreateCreateFurnitureAcceptManager()
		{
			// Returns a new manager for furniture crafting requests.
			return new CreateFurnitureAcceptManager();
		}

		/// <summary>
		/// 販売中の家具作成の管理
		/// </summary>
		public IFurnitureCreateManager CreateFurnitureCreateManager()
		{
			// Returns a new manager for crafting furniture that is on sale.
			return new FurnitureCreateManager();
		}

		/// <summary>
		/// 配達物受け取りの管理
		/// </summary>
		public IDeliverManager CreateDeliverManager()
		{
			// Returns a new manager for receiving deliveries.
			return new DeliverManager();
		}

		/// <summary>
		/// オプションルーム購入の管理
		/// </summary>
		public IRoomBuyManager CreateRoomBuyManager()
		{
			// Returns a new manager for buying option rooms.
			return new RoomBuyManager();
		}

		/// <summary>
		/// 模様替え可能な時の処理　
		/// </summary>
		public IRoomChangeManager CreateRoomChangeManager()
		{
			// Returns a new manager for redecorating a room.
			return new RoomChangeManager();
		}

		/// <summary>
		/// 家具を販売するオペレーション
		/// </summary>
		public GuildRoom.IFurnitureSaleManager CreateFurnitureSaleManager()
		{
			// The interface for this manager comes from the GuildRoom namespace, but the
			// implementation is the MyRoom class of the same name.
			return new FurnitureSaleManager();
		}

		/// <summary>
		/// GoLayoutマップを取得するオペレーション生成
		/// </summary>
		public GuildRoom.IGoLayoutMapManager CreateGoLayoutMapManager()
		{
			// Like the sale manager, this returns a GuildRoom interface backed by a
			// MyRoom class.
			return new GoLayoutMapManager();
		}

		/// <summary>
		/// 権限の管理
		/// </summary>
		public IPermissionManager CreatePermissionManager()
		{
			// Returns a new manager for permissions.
			return new PermissionManager();
		}

		/// <summary>
		/// 権限付与の判定設定の管理　
		/// </summary>
		public IPublishSettingManager CreatePublishSettingManager()
		{
			// Returns a new manager for the settings that decide whether a permission is granted.
			return new PublishSettingManager();
		}

		/// <summary>
		/// ルーム入室の管理
		/// </summary>
		public MyRoomEnter.IRoomEnterManager CreateRoomEnterManager()
		{
			// This is the only product built from the MyRoomEnter namespace rather than from
			// MyRoom.
			return new MyRoomEnter.RoomEnterManager();
		}

		/// <summary>
		/// 他の人のマイルームへ移動
		/// </summary>
		public IGoModelRoomManager CreateGoModelRoomManager()
		{
			// Like the others, the class is resolved from MyRoom or from
			// the imported namespaces.
			return new GoModelRoomManager();
		}
	}

	/// <summary>
	/// オペレーション群
	/// </summary>
	public class Operations
	{
		/// <summary>
		/// 家具リスト取得
		/// </summary>
		public IFurnitureListAcquisition furniture_list_acquisition { get; set; }

		/// <summary>
		/// 購入カテゴリー一覧取得(MyRoomAffiliate)　
		/// </summary>
		public IFurnitureCategoryListAcquisition purchase_category_list_acquisition { get; set; }

		/// <summary>
		/// 家具リスト取得(MyRoomAffiliate)　
		/// </summary>
		public IFurnitureProductListAcquisition furniture_product_list_acquisition { get; set; }

		/// <summary>
		/// 所持金の取得
		/// </summary>
		public IPossessionMoneyAcquisition possession_money_acquisition { get; set; }

		/// <summary>
		/// 家具パレットリスト情報の取得
		/// </summary>
		public ILevelAcquisition housing_level_acquisition { get; set; }

		/// <summary>
		/// FurnitureWarehouseStack_Acquisition
		/// </summary>
		public IFurnitureWarehouseStackAcquisition furniture_warehouse_stack_acquisition { get; set; }

		/// <summary>
		/// 作成レシピ一覧取得(MyRoomAffiliate)
		/// </summary>
		public ICreateingRecipeListAcquisition creating_recipe_list_acquisition { get; set; }

		/// <summary>
		/// 作成カテゴリー一覧取得(MyRoomAffiliate)
		/// </summary>
		public ICreateCategoryListAcquisition create_category_list_acquisition { get; set; }

		/// <summary>
		/// レシピ一覧取得(MyRoomAffiliate)
		/// </summary>
		public IRecipeListAcquisition recipe_list_acquisition { get; set; }

		/// <summary>
		/// 配達物リスト取得(MyRoomAffiliate)
		/// </summary>
		public IDeliverItemListAcquisition deliver_item_list_acquisition { get; set; }

		/// <summary>
		/// 模様替え可能か否かの取得
		/// </summary>
		public IChangeRoomListAcquisition change_room_list_acquisition { get; set; }

		/// <summary>
		/// 購入済みルームか否かの取得
		/// </summary>
		public IPurchaseRoomListAcquisition purchase_room_list_acquisition { get; set; }

		/// <summary>
		/// 承認済みリスト
		/// </summary>
		public IApprovedListAcquisition approved_list_acquisition { get; set; }

		/// <summary>
		/// 倉庫家具購入時の準備作業に使う家具一覧取得(MyRoomAffiliate)
		/// </summary>
		public IFurnitureListAcquisition garage_furniture_acquisition { get; set; }

		/// <summary>
		/// 各種権限の制限情報の取得
		/// </summary>
		public IPermissionLimitAcquisition permission_limit_acquisition { get; set; }

		/// <summary>
		/// 家具ステータスのプレビュー情報ファクトリ
		/// </summary>
		public IStatusPreviewInfoFactory furniture_status_preview_info_factory { get; set; }

		/// <summary>
		/// モデルルームの購入されたルーム情報の取得
		/// </summary>
		public IModelRoomListAcquisition model_room_list_acquisition { get; set; }

		/// <summary>
		/// 家具の購入の管理
		/// </summary>
		public IFurnitureBuyManager furniture_buy_manager { get; set; }

		/// <summary>
		/// 家具作成依頼の管理
		/// </summary>
		public ICreateFurnitureAcceptManager create_furniture_accept_manager { get; set; }

		/// <summary>
		/// 販売中の家具作成の管理
		/// </summary>
		public IFurnitureCreateManager furniture_create_manager { get; set; }

		/// <summary>
		/// 配達物受け取りの管理
		/// </summary>
		public IDeliverManager deliver_manager { get; set; }

		/// <summary>
		/// オプションルーム購入の管理
		/// </summary>
		public IRoomBuyManager room_buy_manager { get; set; }

		/// <summary>
		/// 模様替え可能な時の処理　
		/// </summary>
		public IRoomChangeManager room_change_manager { get; set; }

		/// <summary>
		/// 不要家具整理モードの管理
		/// </summary>
		public GuildRoom.IFurnitureSaleManager furniture_sale_manager { get; set; }

		/// <summary>
		/// GoLayoutマップを取得するオペレーション生成
		/// </summary>
		public GuildRoom.IGoLayoutMapManager go_layout_map_manager { get; set; }

		/// <summary>
		/// 権限の管理
		/// </summary>
		public IPermissionManager permission_manager { get; set; }

		/// <summary>
		/// 権限付与の判定設定の管理　
		/// </summary>
		public IPublishSettingManager publish_setting_manager { get; set; }

		/// <summary>
		/// ルーム入室の管理
		/// </summary>
		public MyRoomEnter.IRoomEnterManager room_enter_manager { get; set; }

		/// <summary>
		/// 他の人のマイルームへ移動
		/// </summary>
		public IGoModelRoomManager go_model_room_manager { get; set; }

		/// <summary>
		/// すべてのオペレーションを生成
		/// </summary>
		/// <param name="factory">オペレーションのファクトリ</param>
		public void CreateOperations(IOperationFactory factory)
		{
            // The factory parameter must not be null, because a null factory throws
            // NullReferenceException here before any property is assigned. Every property stays
            // null until this method runs. Calling it again replaces all the instances with new
            // ones, so references taken earlier point to the old objects.
            this.furniture_list_acquisition = factory.CreateFurnitureListAcquisition();
            this.purchase_category_list_acquisition = factory.CreatePurchaseCategoryListAcquisition();
            this.furniture_product_list_acquisition = factory.CreateFurniureProductListAcquisition();
            this.possession_money_acquisition = factory.CreatePossessionMoneyAcquisition();
            this.housing_level_acquisition = factory.CreateHousingLevelAcquisition();
            this.furniture_warehouse_stack_acquisition = factory.CreateFurnitureWarehouseStackAcquisition();
            this.creating_recipe_list_acquisition = factory.CreateCreatingRecipeListAcquisition();
            this.create_category_list_acquisition = factory.CreateCreateCategoryListAcquisition();
            this.recipe_list_acquisition = factory.CreateRecipeListAcquisition();
            this.deliver_item_list_acquisition = factory.CreateDeliverItemListAcquisition();
            this.change_room_list_acquisition = factory.CreateChangeRoomListAcquisition();
            this.purchase_room_list_acquisition = factory.CreatePurchaseRoomListAcquisition();
            this.approved_list_acquisition = factory.CreateApprovedListAcquisition();
            // The garage acquisition is stored separately from furniture_list_acquisition even
            // though both share one interface type.
            this.garage_furniture_acquisition = factory.CreateGarageFurnitureAcquisition();
            this.permission_limit_acquisition = factory.CreatePermissionLimitAcquisition();
            this.furniture_status_preview_info_factory = factory.CreateFurnitureStatusPreviewInfoFactory();
            this.model_room_list_acquisition = factory.CreateModelRoomListAcquisition();
            this.furniture_buy_manager = factory.CreateFurnitureBuyManager();
            this.create_furniture_accept_manager = factory.CreateCreateFurnitureAcceptManager();
            this.furniture_create_manager = factory.CreateFurnitureCreateManager();
            this.deliver_manager = factory.CreateDeliverManager();
            this.room_buy_manager = factory.CreateRoomBuyManager();
            this.room_change_manager = factory.CreateRoomChangeManager();
            this.furniture_sale_manager = factory.CreateFurnitureSaleManager();
            this.go_layout_map_manager = factory.CreateGoLayoutMapManager();
            this.permission_manager = factory.CreatePermissionManager();
            this.publish_setting_manager = factory.CreatePublishSettingManager();
            // This is the only property typed with the fully qualified
            // MyRoomEnter.IRoomEnterManager.
            this.room_enter_manager = factory.CreateRoomEnterManager();
			this.go_model_room_manager = factory.CreateGoModelRoomManager();
		}
	}
}
