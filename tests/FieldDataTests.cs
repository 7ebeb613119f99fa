using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Field travel: entering the town (NetManager.ChangeField, at the end of the start) places the town's rows of the
// NPC, portal and field object tables on its map, and a tap on an NPC (ExecNPCTap, which the tap handler calls)
// opens the window of the NPC's function after its message.
[Collection(StartField.Name)]
public class FieldDataTests
{
	public FieldDataTests(StartField field)
	{
		Assert.True(field.entered);
	}

	[Fact]
	public void TheTownsNpcsPortalsAndObjectsStandOnItsMapAndATappedNpcOpensItsWindow()
	{
		List<int> placed = new List<int>();
		foreach (NPCController npc in SceneManager.npcManager)
		{
			placed.Add(npc.NpcElement.npcNo);
		}
		List<NPCElement> town = GlobalResources.GLOBAL_RESOURCES.npcData.FindAll(npc => npc.fieldNo == 100);
		Assert.Equal(town.ConvertAll(npc => npc.npcNo), placed);
		Assert.Contains(SceneManager.portalManager.Portal, portal => portal.toFieldNo == 200);
		// The signpost, the town's object with a mini map icon.
		StartField.RunUntil(() => SceneManager.fieldObjectManager.icon_field_objects.Count > 0);
		Assert.Single(SceneManager.fieldObjectManager.icon_field_objects);

		NPCController jobMaster = null;
		foreach (NPCController npc in SceneManager.npcManager)
		{
			if (npc.NpcElement.funcType == (int)FuncType.JobChange)
			{
				jobMaster = npc;
			}
		}
		jobMaster.ExecNPCTap();
		StartField.RunUntil(() => UGUI.PagedMessageWindow.IsCreated());
		UGUI.PagedMessageWindow.DestroyWindow();
		// The job master's manager, which for a new character (a novice) then tells how to change jobs.
		StartField.RunUntil(() => JobWindowManager.instance != null);
		Assert.NotNull(JobWindowManager.instance);
	}

	// The auto quest's next portal (AutoQuestTargetPointManager.NextPortalPos) from the plains: to the town its portal, then
	// to a map no portal there leads to (the guild farm, 600), asked twice: never the town portal's position again.
	[Fact]
	public void TheAutoQuestsNextPortalOfAMapWithNoPortalThereIsNotTheOneBefore()
	{
		AutoQuestTargetPointManager points = new AutoQuestTargetPointManager(null);
		Assert.Equal(new Vector3(0f, 0f, 10f), points.NextPortalPos(200, 100));

		Assert.ThrowsAny<System.Exception>(() => points.NextPortalPos(200, 600));
		Assert.ThrowsAny<System.Exception>(() => points.NextPortalPos(200, 600));
	}
}
