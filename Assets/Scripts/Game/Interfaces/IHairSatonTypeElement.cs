/// <summary>One choice of the hair salon (hair type, hair colour, face, skin colour).</summary>
public interface IHairSatonTypeElement
{
	int ID { get; }
	/// <summary>Item the change costs, its amount, and the money it costs.</summary>
	int ItemNo { get; }
	int ItemCount { get; }
	int Price { get; }
}
