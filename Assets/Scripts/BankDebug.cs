/*
 * Provides an immediate-mode debug panel for a bank feature, drawn when another script calls
 * OnGUI_Draw each GUI pass. The panel pages through three stages (status, deposit, withdraw), and
 * the deposit and withdraw stages share a single editable money amount. Buttons start coroutines
 * on CommonUtilBase that call CommonApi bank requests. Each response callback formats a resource
 * string and posts it to Chat. Deposit and withdraw are each followed by a status request, so the
 * chat shows the outcome and then the current balance.
 */
using System.Collections;
using UnityEngine;

public class BankDebug : MonoBehaviour
{
    /// <summary>
    /// Index of the visible stage, kept in 0..stateMax-1 by the wrap-around arrows in OnGUI_Draw.
    /// </summary>
    int state;
    /// <summary>
    /// Amount shared by the deposit and withdraw stages, so a value typed on one stage is still
    /// there on the other. Every edit path clamps it to 0..1000000000.
    /// </summary>
    int money;
    int stateMax = 3;

    /// <summary>
    /// Must be called from a GUI pass, because GUILayout only works inside OnGUI; cx is a center x,
    /// bw and bh are button width and height, bm is a margin, and wy is the top y. Every Begin call
    /// here has a matching End, which GUILayout requires.
    /// </summary>
    public void OnGUI_Draw(float cx, float bw, float bm, float bh, float wy)
    {
        // The left edge centers a row of four buttons and three margins on cx, while the area
        // itself is six buttons wide; with cx=400, bw=100 and bm=10, x is 400-(400+30)/2=185 and
        // the width is 600.
        Rect rect = new Rect(cx - (bw * 4 + bm * 3) / 2, wy,
            bw * 6, bh * 12);
        GUILayout.BeginArea(rect);
        {
            //Bank Stage
            GUILayout.BeginHorizontal();
            {
                // Stepping back from stage 0 wraps to stateMax-1, which is 2.
                if (GUILayout.Button("<", GUILayout.Width(bw),
                    GUILayout.Height(bh)))
                {
                    state--;
                    if (state < 0)
                    {
                        state = stateMax - 1;
                    }
                }

                // The return value is ignored, so this button serves only as a label showing the
                // one-based stage, e.g. "Stage\n1/3" when state is 0.
                GUILayout.Button(string.Format("Stage\n{0}/{1}",
                    state + 1, stateMax), GUILayout.Width(bw),
                    GUILayout.Height(bh));

                // Stepping forward past the last stage wraps back to 0.
                if (GUILayout.Button(">", GUILayout.Width(bw),
                    GUILayout.Height(bh)))
                {
                    state++;
                    if (state >= stateMax)
                    {
                        state = 0;
                    }
                }
            }
            GUILayout.EndHorizontal();

            // Stage 0 only ever requests the balance; on this stage the Deposit and Withdraw
            // buttons just post a chat line first and then fetch status too.
            if (state == 0)
            {
                GUILayout.BeginHorizontal();
                {
                    if (GUILayout.Button(string.Format("Status\n[{0}]",
                        money), GUILayout.Width(bw),
                        GUILayout.Height(bh)))
                    {
                        CommonUtilBase.StartCoroutine
                        (
                            Test_BankGetStatusStart()
                        );
                    }

                    if (GUILayout.Button(string.Format("Deposit\n[{0}]",
                        money), GUILayout.Width(bw),
                        GUILayout.Height(bh)))
                    {
                        CommonApi.ChatSay(0, "deposit start");
                        CommonUtilBase.StartCoroutine
                        (
                            Test_BankGetStatusStart()
                        );
                    }

                    if (GUILayout.Button(string.Format("Withdraw\n[{0}]",
                        money), GUILayout.Width(bw),
                        GUILayout.Height(bh)))
                    {
                        CommonApi.ChatSay(0, "withdraw start");
                        CommonUtilBase.StartCoroutine
                        (
                            Test_BankGetStatusStart()
                        );
                    }
                }
                GUILayout.EndHorizontal();
            }
            else if (state == 1)
            {
                GUILayout.BeginHorizontal();
                {
                    if (GUILayout.Button(string.Format("Deposit\n[{0}]",
                        money), GUILayout.Width(bw),
                        GUILayout.Height(bh)))
                    {
                        // The current money is passed by value when the click happens, so later
                        // edits do not change the amount of a request already started.
                        CommonUtilBase.StartCoroutine
                        (
                            Test_BankDeposit(money)
                        );
                    }

                    // Used as a label; the click result is discarded.
                    GUILayout.Button("Money", GUILayout.Width(bw),
                        GUILayout.Height(bh));

                    {
                        // The field is rebuilt from money on every pass, so text that int.TryParse
                        // rejects (empty, letters, or a value beyond int range) leaves money
                        // unchanged and the field shows the old number again on the next pass.
                        string value = GUILayout.TextField(money.ToString(),
                        GUILayout.Width(bw), GUILayout.Height(bh));
                        int parsed;
                        if (int.TryParse(value, out parsed))
                        {
                            money = parsed;
                        }
                        // The clamp also catches negative or oversized typed values, e.g. "-5"
                        // becomes 0 and "2000000000" becomes 1000000000.
                        money = Mathf.Clamp(money, 0, 1000000000);
                    }
                }
                GUILayout.EndHorizontal();

                //Money
                GUILayout.BeginHorizontal();
                {
                    // Plain Buttons fire once per click, so the ±1 and ±10 steps change money once
                    // per press.
                    if (GUILayout.Button("+1", GUILayout.Width(bw),
                        GUILayout.Height(bh)))
                    {
                        money = Mathf.Clamp(money + 1, 0, 1000000000);
                    }

                    if (GUILayout.Button("-1", GUILayout.Width(bw),
                        GUILayout.Height(bh)))
                    {
                        money = Mathf.Clamp(money - 1, 0, 1000000000);
                    }

                    if (GUILayout.Button("+10", GUILayout.Width(bw),
                        GUILayout.Height(bh)))
                    {
                        money = Mathf.Clamp(money + 10, 0, 1000000000);
                    }

                    if (GUILayout.Button("-10", GUILayout.Width(bw),
                        GUILayout.Height(bh)))
                    {
                        money = Mathf.Clamp(money - 10, 0, 1000000000);
                    }
                }
                GUILayout.EndHorizontal();

                GUILayout.BeginHorizontal();
                {
                    // RepeatButton reports true on every GUI pass while held, so the ±100 and
                    // ±10000 steps keep applying for as long as the button is down. The sum cannot
                    // overflow int before clamping: 999995000+10000=1000005000, which clamps to
                    // 1000000000.
                    if (GUILayout.RepeatButton("+100", GUILayout.Width(bw),
                        GUILayout.Height(bh)))
                    {
                        money = Mathf.Clamp(money + 100, 0, 1000000000);
                    }

                    if (GUILayout.RepeatButton("-100", GUILayout.Width(bw),
                        GUILayout.Height(bh)))
                    {
                        money = Mathf.Clamp(money - 100, 0, 1000000000);
                    }

                    if (GUILayout.RepeatButton("+10000", GUILayout.Width(bw),
                        GUILayout.Height(bh)))
                    {
                        money = Mathf.Clamp(money + 10000, 0, 1000000000);
                    }

                    if (GUILayout.RepeatButton("-10000", GUILayout.Width(bw),
                        GUILayout.Height(bh)))
                    {
                        money = Mathf.Clamp(money - 10000, 0, 1000000000);
                    }
                }
                GUILayout.EndHorizontal();

                GUILayout.BeginHorizontal();
                {
                    if (GUILayout.RepeatButton("0", GUILayout.Width(bw),
                        GUILayout.Height(bh)))
                    {
                        money = 0;
                    }

                    // Sets a preset just under the clamp ceiling, so it is never altered by the
                    // clamps.
                    if (GUILayout.RepeatButton("999999999", GUILayout.Width(bw),
                        GUILayout.Height(bh)))
                    {
                        money = 999999999;
                    }
                }
                GUILayout.EndHorizontal();
            }
            else if (state == 2)
            {
                GUILayout.BeginHorizontal();
                {
                    if (GUILayout.Button(string.Format("Withdraw\n[{0}]",
                        money), GUILayout.Width(bw),
                        GUILayout.Height(bh)))
                    {
                        // Passes a copy of money, as on the deposit stage, so later edits do not
                        // change a request already started.
                        CommonUtilBase.StartCoroutine
                        (
                            Test_BankWithdraw(money)
                        );
                    }

                    GUILayout.Button("Money", GUILayout.Width(bw),
                        GUILayout.Height(bh));

                    {
                        // Same parse-and-clamp handling as the deposit stage's field, so both
                        // stages edit the same shared money value.
                        string value = GUILayout.TextField(money.ToString(),
                        GUILayout.Width(bw), GUILayout.Height(bh));
                        int parsed;
                        if (int.TryParse(value, out parsed))
                        {
                            money = parsed;
                        }
                        money = Mathf.Clamp(money, 0, 1000000000);
                    }
                }
                GUILayout.EndHorizontal();

                //Money
                GUILayout.BeginHorizontal();
                {
                    if (GUILayout.Button("+1", GUILayout.Width(bw),
                        GUILayout.Height(bh)))
                    {
                        money = Mathf.Clamp(money + 1, 0, 1000000000);
                    }

                    if (GUILayout.Button("-1", GUILayout.Width(bw),
                        GUILayout.Height(bh)))
                    {
                        money = Mathf.Clamp(money - 1, 0, 1000000000);
                    }

                    if (GUILayout.Button("+10", GUILayout.Width(bw),
                        GUILayout.Height(bh)))
                    {
                        money = Mathf.Clamp(money + 10, 0, 1000000000);
                    }

                    if (GUILayout.Button("-10", GUILayout.Width(bw),
                        GUILayout.Height(bh)))
                    {
                        money = Mathf.Clamp(money - 10, 0, 1000000000);
                    }
                }
                GUILayout.EndHorizontal();

                GUILayout.BeginHorizontal();
                {
                    if (GUILayout.RepeatButton("+100", GUILayout.Width(bw),
                        GUILayout.Height(bh)))
                    {
                        money = Mathf.Clamp(money + 100, 0, 1000000000);
                    }

                    if (GUILayout.RepeatButton("-100", GUILayout.Width(bw),
                        GUILayout.Height(bh)))
                    {
                        money = Mathf.Clamp(money - 100, 0, 1000000000);
                    }

                    if (GUILayout.RepeatButton("+10000", GUILayout.Width(bw),
                        GUILayout.Height(bh)))
                    {
                        money = Mathf.Clamp(money + 10000, 0, 1000000000);
                    }

                    if (GUILayout.RepeatButton("-10000", GUILayout.Width(bw),
                        GUILayout.Height(bh)))
                    {
                        money = Mathf.Clamp(money - 10000, 0, 1000000000);
                    }
                }
                GUILayout.EndHorizontal();

                GUILayout.BeginHorizontal();
                {
                    if (GUILayout.RepeatButton("0", GUILayout.Width(bw),
                        GUILayout.Height(bh)))
                    {
                        money = 0;
                    }

                    if (GUILayout.RepeatButton("999999999", GUILayout.Width(bw),
                        GUILayout.Height(bh)))
                    {
                        money = 999999999;
                    }
                }
                GUILayout.EndHorizontal();
            }
        }
        GUILayout.EndArea();
    }

    /// <summary>
    /// Yields the nested IEnumerators directly, so in a Unity coroutine the deposit request runs to
    /// its end before the status request starts.
    /// </summary>
    IEnumerator Test_BankDeposit(int money)
    {
        yield return Test_BankDepositStart(money);
        yield return Test_BankGetStatusStart();
    }

    /// <summary>
    /// Yields whatever CommonUtilBase.StartCoroutine returns for each step; the status request is
    /// started only once the first yield resumes.
    /// </summary>
    IEnumerator Test_BankWithdraw(int money)
    {
        yield return CommonUtilBase.StartCoroutine(Test_BankWithdrawStart(money));
        yield return CommonUtilBase.StartCoroutine(Test_BankGetStatusStart());
    }

    IEnumerator Test_BankDepositStart(int money)
    {
        // The lambda runs when CommonApi delivers the response and posts response.result to chat
        // under the debug bank title; money is passed as the amount.
        yield return CommonApi.BankDepositStart((BankDepositResponse response) =>
        {
            var str = string.Format(Res.str.debug_bank_deposit_msg,
                response.result);
           Chat.AddMessage(Res.str.debug_bank, str, 16, 0, false, 0);
        }, money);
    }

    IEnumerator Test_BankWithdrawStart(int money)
    {
        // Same pattern as the deposit step, but reports the withdraw result.
        yield return CommonApi.BankWithdrawStart((BankWithdrawResponse response) =>
        {
            var str = string.Format(Res.str.debug_bank_withdraw_msg,
                response.result);
			Chat.AddMessage(Res.str.debug_bank, str, 16, 0, false, 0);
        }, money);
    }

    IEnumerator Test_BankGetStatusStart()
    {
        // Takes no amount and reports response.money, the balance, rather than a result code.
        yield return CommonApi.BankGetStatusStart((BankStatusResponse response) =>
        {
            var str = string.Format(Res.str.debug_bank_status_msg,
                response.money);
			Chat.AddMessage(Res.str.debug_bank, str, 16, 0, false, 0);
        });
    }
}
