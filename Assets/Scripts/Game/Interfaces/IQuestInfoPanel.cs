/// <summary>Panel that shows the progress of one kind of quest target.</summary>
public interface IQuestInfoPanel
{
	void Init(QuestElement _qe, QuestAcceptInfo? _qai, InventoryListResponsePacket.Bag[] _bag = null, EquipListResponsePacket _equip = null, int[] _achieve = null);
	void SetTargetInfo(int _idx, int _info);
	int GetTargetInfo(int _idx);
	string GetTargetLabel();
	/// <summary>Whether every target of the quest is met.</summary>
	bool isQuestClear();
}
