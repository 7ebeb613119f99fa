/// <summary>Materials already delivered for one my-room recipe: the amount of each material, in the recipe's order.</summary>
public class MyRoomDeliveryInfo
{
	public int RecipeId;
	public int[] AmountArray;

	public MyRoomDeliveryInfo()
	{
	}

	public MyRoomDeliveryInfo(int recipeId, int[] amountArray)
	{
		RecipeId = recipeId;
		AmountArray = amountArray;
	}
}
