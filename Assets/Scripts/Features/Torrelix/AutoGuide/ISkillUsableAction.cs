/*
 * An auto guide action that exposes the skill and the target it simulates as input.
 */
using Torrelix.AutoGuide;

namespace Torrelix.AutoGuide.ActionNode
{
	public interface ISkillUsableAction
	{
		SkillInstance SimulateInputSkill { get; }
		FieldPlayerController SimulateInputSkillTarget { get; }
	}
}
