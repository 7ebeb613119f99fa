using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The coroutine classes CommonApi.13 starts (its first-commit part holds only the starters).
/// </summary>
public partial class CommonApi
{
	/// <summary>Runs an iterator body; the classes below differ only in their body.</summary>
	private abstract class TaskIterator : IEnumerator
	{
		private IEnumerator body;

		public object Current
		{
			get { return body != null ? body.Current : null; }
		}

		public bool MoveNext()
		{
			if (body == null)
			{
				body = Run();
			}
			return body.MoveNext();
		}

		public void Reset()
		{
			throw new NotSupportedException();
		}

		protected abstract IEnumerator Run();
	}

	/// <summary>How many of each item the bag holds (item number to count).</summary>
	private sealed class GetItemStacksTaskIterator : TaskIterator
	{
		internal bool exclude_lock_item;
		internal Action<CompactDictionary<int, int>> dst;

		protected override IEnumerator Run()
		{
			InventoryListResponsePacket list = null;
			yield return GetInventoryItemListStart(response => list = response);
			CompactDictionary<int, int> stacks = new CompactDictionary<int, int>();
			if (list != null && list.inBag != null)
			{
				foreach (InventoryListResponsePacket.Bag bag in list.inBag)
				{
					if (exclude_lock_item && bag.locked)
					{
						continue;
					}
					int count;
					stacks.TryGetValue(bag.itemNo, out count);
					stacks[bag.itemNo] = count + bag.itemCount;
				}
			}
			if (dst != null)
			{
				dst(stacks);
			}
		}
	}

	/// <summary>Puts every item of the sub bag (the temporary inventory) into the bag, one after another.</summary>
	private sealed class AllDumpInSubbagItemIterator : TaskIterator
	{
		protected override IEnumerator Run()
		{
			InventoryListResponsePacket.Bag[] items = null;
			yield return ListupSubBagStart((bags, capacity) => items = bags, InventoryType.TEMPORARY);
			if (items == null)
			{
				yield break;
			}
			foreach (InventoryListResponsePacket.Bag item in items)
			{
				yield return NetManager.inst.ExchangePacket<InventoryItemDumpResponsePacket>(response => { }, new InventoryItemDumpRequestPacket(item.itemUniqueNo, item.itemCount, InventoryType.TEMPORARY));
			}
		}
	}

	/// <summary>Text typed on the on-screen keyboard, handed on when the player is done (nothing when cancelled or no keyboard).</summary>
	private sealed class DebugInputTaskIterator : TaskIterator
	{
		internal Action<string> text;

		protected override IEnumerator Run()
		{
			if (!TouchScreenKeyboard.isSupported)
			{
				yield break;
			}
			TouchScreenKeyboard keyboard = TouchScreenKeyboard.Open(string.Empty);
			while (keyboard.active && !keyboard.done)
			{
				yield return null;
			}
			if (keyboard.done && text != null)
			{
				text(keyboard.text);
			}
		}
	}

	/// <summary>Leaves the game room for the title, once the player confirms the logout.</summary>
	private sealed class ExitRoomTaskIterator : TaskIterator
	{
		protected override IEnumerator Run()
		{
			bool? answer = null;
			CreateLogoutDialog(selected => answer = selected);
			while (answer == null)
			{
				yield return null;
			}
			if (answer.Value)
			{
				yield return NetManager.inst.LogoutStart();
			}
		}
	}

	/// <summary>Takes the component off its object (at the end of the frame).</summary>
	private static void Flush(Component component)
	{
		UnityEngine.Object.Destroy(component);
	}
}
