/*
 * Turns a command's fixed arguments into one line of text. Each subclass passes its command's
 * values to the base constructor in the order the command takes them, and ToString joins them. An
 * array argument is passed wrapped in an object[], so the array is kept as one value, which
 * ToString then spreads into its items. Subclasses with no arguments give an empty string.
 */
using System.Collections;
using System.Text;

/// <summary>
/// Arguments of a command sent with GameCommandApi.RequestCommand (the CommonApi command
/// helpers): RequestCommand writes each argument as text, so the controller's text is its values
/// separated by spaces, the items of an array one by one.
/// </summary>
public abstract class CommandArgsController
{
	/// <summary>
	/// Set once by the constructor and read only by ToString, so the text is the same on every
	/// call.
	/// </summary>
	private readonly object[] values;

	protected CommandArgsController(params object[] values)
	{
		this.values = values;
	}

	public override string ToString()
	{
		StringBuilder text = new StringBuilder();
		foreach (object value in values)
		{
			// A string is itself IEnumerable of chars, so it is excluded here to be written whole.
			// Flattening goes one level deep: each item of an array is appended as it is.
			if (value is IEnumerable && !(value is string))
			{
				foreach (object item in (IEnumerable)value)
				{
					Append(text, item);
				}
			}
			else
			{
				Append(text, value);
			}
		}
		return text.ToString();
	}

	private static void Append(StringBuilder text, object value)
	{
		// The space goes before every value but the first, so values (3, {5, 7}) give "3 5 7". An
		// empty array adds nothing, so ElementCaseInController(new int[0]) gives "".
		if (text.Length > 0)
		{
			text.Append(' ');
		}
		text.Append(value);
	}
}

public class ElementCaseInController : CommandArgsController
{
	public ElementCaseInController(int[] itemNos) : base(new object[] { itemNos }) { }
}

public class ElementCaseOutController : CommandArgsController
{
	public ElementCaseOutController(int[] itemNos) : base(new object[] { itemNos }) { }
}

public class ReinCarnationExecController : CommandArgsController
{
	public ReinCarnationExecController(ExecSelectedBonus[] attrChangeSend) : base(new object[] { attrChangeSend }) { }
}

public class ReinCarnationHistoryController : CommandArgsController
{
	public ReinCarnationHistoryController(int rebirthNo) : base(rebirthNo) { }
}

public class ReinCarnationChangeCheckBonusSkillController : CommandArgsController
{
	/// <summary>
	/// The text keeps this order: target buff, change buff, then point.
	/// </summary>
	public ReinCarnationChangeCheckBonusSkillController(uint targetBuff, uint changeBuff, int point) : base(targetBuff, changeBuff, point) { }
}

public class BankWithdrawController : CommandArgsController
{
	public BankWithdrawController(int itemCount) : base(itemCount) { }
}

public class BankDepositController : CommandArgsController
{
	public BankDepositController(int itemCount) : base(itemCount) { }
}

public class ReliefSetingsController : CommandArgsController
{
	public ReliefSetingsController(long seq) : base(seq) { }
}

public class DefenseDataInitController : CommandArgsController
{
	public DefenseDataInitController() : base() { }
}

public class DefenseStatusGetController : CommandArgsController
{
	public DefenseStatusGetController() : base() { }
}

public class DefenseResultController : CommandArgsController
{
	public DefenseResultController() : base() { }
}

public class DefenseRankingController : CommandArgsController
{
	public DefenseRankingController(int mode) : base(mode) { }

	/// <summary>
	/// The stage number follows the mode, so (1, 4) gives "1 4".
	/// </summary>
	public DefenseRankingController(int mode, int stageNumber) : base(mode, stageNumber) { }
}

public class DefenseRankingDetailController : CommandArgsController
{
	public DefenseRankingDetailController(long defenceLogId) : base(defenceLogId) { }
}

namespace Recycle
{
	public class RecycleExchageItemForPointController : CommandArgsController
	{
		public RecycleExchageItemForPointController(int[] itemUniqueNos) : base(new object[] { itemUniqueNos }) { }
	}

	public class RecycleExchagePointForItemController : CommandArgsController
	{
		public RecycleExchagePointForItemController(int drawCount, int kindNo) : base(drawCount, kindNo) { }
	}
}
