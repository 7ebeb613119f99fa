/*
 * Provides guide action nodes that test conditions, build sub-chains at run time, move the player,
 * focus UI dialogs and pick monsters. The condition nodes pass a static check method to
 * ConditionBaseActionNode, and the move nodes set targets through MoveBaseActionNode. Nodes hand
 * data to each other through IDeliverablesAction.SendParameter. FindAllMonsterInFieldActionNode
 * sends a set of monster numbers, FindMonsterFieldActionNode turns that set into FieldMonster
 * entries for the current field, and it forwards one entry per finish. DialogFocusActionNode keeps
 * per-entry state that OnStart must reset before OnUpdate runs.
 */
using Avabel.AutoGuide;
using Avabel.AutoGuide.ActionNode;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Linq.Expressions;
using Torrelix.AutoGuide;
using Torrelix.AutoGuide.ActionNode;
using Debug = UnityEngine.Debug;
using UnityEngine;
using UnityEngine.UI;
using UGUI;
using System.Diagnostics;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Torrelix.AutoGuide.ActionNode
{
	public class CustomConditionActionNode : ConditionBaseActionNode
	{
		public enum ComparisonType
		{
			LessThan,
			LessOrEqual,
			Equal,
			GreaterOrEqual,
			GreaterThan
		}

		public ParameterType valueType;

		public ComparisonType comparisonType;

		public int comparisonValue;

		public CustomConditionActionNode()
			: base(checkCondition)
		{
		}

		/// <summary>
		/// Reads the global parameter as an int and compares it with comparisonValue. For example,
		/// a parameter of 5, GreaterThan and a value of 3 gives true. An enum value outside the
		/// switch gives false, and the cast throws if the sender is another node type.
		/// </summary>
		private static bool checkCondition(IActionNode sender)
		{
			CustomConditionActionNode customConditionActionNode = (CustomConditionActionNode)sender;
			int leftValue = (int)GlobalParameter.Get(customConditionActionNode.valueType);
			int rightValue = customConditionActionNode.comparisonValue;
			switch (customConditionActionNode.comparisonType)
			{
			case ComparisonType.LessThan:
				return leftValue < rightValue;
			case ComparisonType.LessOrEqual:
				return leftValue <= rightValue;
			case ComparisonType.Equal:
				return leftValue == rightValue;
			case ComparisonType.GreaterOrEqual:
				return leftValue >= rightValue;
			case ComparisonType.GreaterThan:
				return leftValue > rightValue;
			}
			return false;
		}
	}

	public class CustomFunctionActionNode : IActionNode
	{
		/// <summary>
		/// The return value is the head of the built chain, and lastNode must be set to its tail so
		/// the caller can link the tail onward.
		/// </summary>
		public delegate IActionNode CustonFunctionDelegate(ref IActionNode lastNode);

		public bool ReuseNode = true;

		public CustonFunctionDelegate CustomFunction;

		private IActionNode savedNextNode;

		public bool IsFinish => NextNode != null;

		public IActionNode ReservedNextNode { get; set; }

		/// <summary>
		/// Assignments are ignored, so the next node is always whatever CustomFunction returned.
		/// The continuation after the sub-chain comes from ReservedNextNode instead.
		/// </summary>
		public IActionNode NextNode
		{
			get
			{
				return savedNextNode;
			}
			set
			{
			}
		}

		public virtual void OnStart()
		{
			// When ReuseNode is true, a chain built on an earlier run is kept and CustomFunction
			// is not called again.
			if (!ReuseNode)
			{
				savedNextNode = null;
			}
		}

		/// <summary>
		/// Calls CustomFunction only while no chain is stored, so a null result is retried on every
		/// update. The tail's NextNode is pointed at ReservedNextNode so the sub-chain rejoins the
		/// outer flow. A function that leaves lastNode null leaves the tail unlinked.
		/// </summary>
		public virtual void OnUpdate()
		{
			if (savedNextNode == null)
			{
				IActionNode actionNode = null;
				savedNextNode = CustomFunction(ref actionNode);
				if (actionNode != null)
				{
					actionNode.NextNode = ReservedNextNode;
				}
			}
		}

		public virtual void OnFinish()
		{
		}

		public virtual void OnFinally()
		{
		}
	}

	public class DeliverableMoveActionNode : MoveBaseActionNode, IDeliverablesAction<Vector3>
	{
		public void SendParameter(Vector3 parameter)
		{
			SetTargetPosition(parameter);
		}

		/// <summary>
		/// Returns Vector3.zero when no target is set, which looks the same as a real target at the
		/// origin.
		/// </summary>
		public Vector3 GetParameter()
		{
			if (currentTargetPosition.HasValue)
			{
				return currentTargetPosition.Value;
			}
			return Vector3.zero;
		}
	}

	public class DialogFocusActionNode : IActionNode
	{
		public enum FindDialogTarget
		{
			TransporterNpcMenu,
			MainTowerTransporterLevelWindow,
			AutoGuideButton,
			AutoGuideButtonInDungeon,
			AutoHuntButton,
			DefaultMenuSelectUI,
			ShopShortcutButtons
		}

		public struct DialogInfo
		{
			public FindDialogTarget ComponentType;

			public string TargetParameter;
		}

		public DialogInfo[] TargetDialogList;

		/// <summary>
		/// Runs parallel to TargetDialogList: slot i holds the object found for entry i, and a
		/// destroyed object compares equal to null under Unity rules.
		/// </summary>
		private GameObject[] targetGameObjectList;

		/// <summary>
		/// Counts how many entries have been found in sequence, and it steps back when the last
		/// found dialog closes.
		/// </summary>
		private int nextTargetIndex;

		/// <summary>
		/// Seconds left to wait while the first dialog is missing. The wait starts at 3 at OnStart
		/// and is reset to 1 after the first dialog closes.
		/// </summary>
		private float findTimeout = 3f;

		public bool IsFinish { get; private set; }

		[field: SerializeField]
		public IActionNode NextNode { get; set; }

		/// <summary>
		/// Maps each enum value to its UI component type and returns null for any value not listed.
		/// </summary>
		private static Type GetFromDialogTarget(FindDialogTarget target)
		{
			switch (target)
			{
			case FindDialogTarget.TransporterNpcMenu:
				return typeof(global::TransporterNpcMenu);
			case FindDialogTarget.MainTowerTransporterLevelWindow:
				return typeof(global::MainTowerTransporterLevelWindow);
			case FindDialogTarget.AutoGuideButton:
				return typeof(global::AutoGuideButton);
			case FindDialogTarget.AutoGuideButtonInDungeon:
				return typeof(global::AutoGuideButtonInDungeon);
			case FindDialogTarget.AutoHuntButton:
				return typeof(global::AutoHuntButton);
			case FindDialogTarget.DefaultMenuSelectUI:
				return typeof(global::DefaultMenuSelectUI);
			case FindDialogTarget.ShopShortcutButtons:
				return typeof(global::ShopShortcutButtons);
			}
			return null;
		}

		public void OnStart()
		{
			IsFinish = false;
			nextTargetIndex = 0;
			findTimeout = 3f;
			// Requires TargetDialogList to be set, and allocates fresh slots so no objects from an
			// earlier run are kept.
			targetGameObjectList = new GameObject[TargetDialogList.Length];
		}

		/// <summary>
		/// Pushes the entry's TargetParameter to the object's IAutoGuideFocusable component, and
		/// does nothing if the object or the component is missing.
		/// </summary>
		private void SendParameter(int index)
		{
			GameObject targetGameObject = targetGameObjectList[index];
			if (targetGameObject != null)
			{
				IAutoGuideFocusable component = targetGameObject.GetComponent<IAutoGuideFocusable>();
				if (component != null)
				{
					component.SetAutoGuideFocus(TargetDialogList[index].TargetParameter);
				}
			}
		}

		public void OnUpdate()
		{
			// Pauses all progress, including the timeout, while a paged message window exists.
			if (UGUI.PagedMessageWindow.IsCreated())
			{
				return;
			}
			if (nextTargetIndex < TargetDialogList.Length)
			{
				// Finds at most one entry per update, in list order, and focuses each dialog as it
				// appears.
				DialogInfo dialogInfo = TargetDialogList[nextTargetIndex];
				if (targetGameObjectList[nextTargetIndex] == null)
				{
					Type fromDialogTarget = GetFromDialogTarget(dialogInfo.ComponentType);
					UnityEngine.Object foundDialog = UnityEngine.Object.FindObjectOfType(fromDialogTarget);
					if (foundDialog != null)
					{
						GameObject gameObject = (foundDialog as MonoBehaviour).gameObject;
						targetGameObjectList[nextTargetIndex] = gameObject;
						SendParameter(nextTargetIndex);
						nextTargetIndex++;
					}
				}
			}
			// If the last found dialog is still alive, the node waits. If it has closed, the index
			// steps back and the previous dialog is focused again. For example, with dialogs A and
			// B found, closing B sets the index to 1 and refocuses A, and B's slot is searched
			// again on later updates.
			if (nextTargetIndex > 0)
			{
				if (targetGameObjectList[nextTargetIndex - 1] != null)
				{
					return;
				}
				nextTargetIndex--;
				if (nextTargetIndex > 0)
				{
					SendParameter(nextTargetIndex - 1);
					return;
				}
				// All found dialogs have closed, so a short 1-second grace period begins for the
				// first dialog to reappear.
				findTimeout = 1f;
			}
			if (targetGameObjectList[0] != null)
			{
				return;
			}
			// Counts down until the value goes negative, then finishes. Finishing therefore takes
			// a little longer than the stated seconds.
			if (findTimeout >= 0f)
			{
				findTimeout -= Time.deltaTime;
				return;
			}
			IsFinish = true;
		}

		public void OnFinish()
		{
		}

		public void OnFinally()
		{
		}
	}

	public class ExitQuestMapActionNode : MoveBaseActionNode
	{
		/// <summary>
		/// With a positive StopDistance and at least one portal, the node walks to the first portal
		/// in the current field. Otherwise it targets the last entered field with no position.
		/// </summary>
		public override void OnStart()
		{
			if (StopDistance > 0f && global::SceneManager.portalManager.Portal.Count > 0)
			{
				PortalController portalController = global::SceneManager.portalManager.Portal[0];
				SetTargetPosition(global::SceneManager.currentField.field_no, portalController.transform.position);
				return;
			}
			SetTargetPosition(global::NetManager.inst.LastEnteredFieldNo, null);
		}
	}

	public class FindAllMonsterInFieldActionNode : ConditionBaseActionNode
	{
		public int targetFieldNo;

		public IDeliverablesAction<HashSet<int>>[] DeliverTargetNodes;

		private HashSet<int> savedMonsterList;

		public FindAllMonsterInFieldActionNode()
			: base(findEnemyFieldCondition)
		{
		}

		/// <summary>
		/// Builds a set from the field's monster numbers, which drops duplicates, and passes the
		/// condition only when the set is non-empty.
		/// </summary>
		private static bool findEnemyFieldCondition(IActionNode sender)
		{
			FindAllMonsterInFieldActionNode findAllMonsterInFieldActionNode = (FindAllMonsterInFieldActionNode)sender;
			List<int> mobNoListInField = global::GlobalResources.GLOBAL_RESOURCES.fieldMonsterData.GetMobNoListInField(findAllMonsterInFieldActionNode.targetFieldNo);
			findAllMonsterInFieldActionNode.savedMonsterList = new HashSet<int>(mobNoListInField);
			return findAllMonsterInFieldActionNode.savedMonsterList.Count != 0;
		}

		public override void OnFinish()
		{
			if (DeliverTargetNodes == null || savedMonsterList == null)
			{
				return;
			}
			// Every target receives the same HashSet instance, so a change made through one target
			// is visible to the others.
			IDeliverablesAction<HashSet<int>>[] deliverTargetNodes = DeliverTargetNodes;
			for (int i = 0; i < deliverTargetNodes.Length; i++)
			{
				IDeliverablesAction<HashSet<int>> deliverablesAction = deliverTargetNodes[i];
				deliverablesAction.SendParameter(savedMonsterList);
			}
		}
	}

	public class FindMonsterFieldActionNode : ConditionBaseActionNode, IDeliverablesAction<HashSet<int>>
	{
		private HashSet<int> registeredMonsterNoList;

		private List<FieldMonster> savedFieldMonsterList;

		public bool RotateIndex;

		private int currentIndex;

		public IDeliverablesAction<FieldMonster>[] DeliverTargetNodes;

		public FindMonsterFieldActionNode()
			: base(findEnemyFieldCondition)
		{
		}

		private static bool findEnemyFieldCondition(IActionNode sender)
		{
			return ((FindMonsterFieldActionNode)sender).FieldMonsterList != null;
		}

		/// <summary>
		/// The list is resolved on first read and cached. It stays null when there is no current
		/// field, no registered set, or no match, and a null list fails the condition.
		/// </summary>
		public List<FieldMonster> FieldMonsterList
		{
			get
			{
				if (savedFieldMonsterList == null)
				{
					refreshFieldMonsterList();
				}
				return savedFieldMonsterList;
			}
		}

		/// <summary>
		/// Looks up each registered number in the current field and drops the ones not found. The
		/// cache is not rebuilt on a field change, only after SetMonsterList clears it.
		/// </summary>
		private void refreshFieldMonsterList()
		{
			savedFieldMonsterList = null;
			if (global::SceneManager.currentField == null || registeredMonsterNoList == null)
			{
				return;
			}
			List<FieldMonster> fieldMonsters = new List<FieldMonster>();
			foreach (int registeredMonsterNo in registeredMonsterNoList)
			{
				FieldMonster fieldMonster = global::GlobalResources.GLOBAL_RESOURCES.fieldMonsterData.find(global::SceneManager.currentField.field_no, registeredMonsterNo);
				if (fieldMonster != null)
				{
					fieldMonsters.Add(fieldMonster);
				}
			}
			if (fieldMonsters.Count != 0)
			{
				savedFieldMonsterList = fieldMonsters;
			}
		}

		public void SetMonsterList(HashSet<int> list)
		{
			currentIndex = 0;
			// Clears the cache and the rotation so the next read resolves the new set from the
			// start.
			savedFieldMonsterList = null;
			registeredMonsterNoList = list;
		}

		public HashSet<int> GetMonsterList()
		{
			return registeredMonsterNoList;
		}

		public void SendParameter(HashSet<int> list)
		{
			SetMonsterList(list);
		}

		public HashSet<int> GetParameter()
		{
			return GetMonsterList();
		}

		public override void OnFinish()
		{
			if (DeliverTargetNodes == null || DeliverTargetNodes.Length <= 0)
			{
				return;
			}
			List<FieldMonster> fieldMonsterList = FieldMonsterList;
			if (fieldMonsterList == null)
			{
				return;
			}
			// Wraps the index back to 0 if the list shrank. With RotateIndex set, each finish
			// advances the index: with 3 monsters, index 2 delivers the third monster and sets the
			// index to 0.
			if (currentIndex >= fieldMonsterList.Count)
			{
				currentIndex = 0;
			}
			FieldMonster currentFieldMonster = fieldMonsterList[currentIndex];
			if (RotateIndex)
			{
				currentIndex = (currentIndex + 1) % fieldMonsterList.Count;
			}
			IDeliverablesAction<FieldMonster>[] deliverTargetNodes = DeliverTargetNodes;
			for (int i = 0; i < deliverTargetNodes.Length; i++)
			{
				IDeliverablesAction<FieldMonster> deliverablesAction = deliverTargetNodes[i];
				deliverablesAction.SendParameter(currentFieldMonster);
			}
		}
	}
}
