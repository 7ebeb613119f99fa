/// <summary>Kinds of guild room farm plot by their model (the farm_kind numbers of Farm_Kind).</summary>
public enum ePartType
{
	model_field = Farm_Kind.Farm,
	model_tree = Farm_Kind.Tree,
	model_ore = Farm_Kind.Mine
}
