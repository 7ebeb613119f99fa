/*
 * Sends one subject and message through CommonApi.GuildAllMail, showing a connecting dialog until
 * the result comes back to the caller.
 */
using UnityEngine;

public class MailGuildTransmissionManager : IMailMultiTransmissionManager
{
    public void Transmission(System.Action<ServerApiResult> dst, string subject, string message)
    {
        CommonUtilBase.CreateConnectDialog();
        CommonApi.GuildAllMail((result) => {
            // The dialog is removed before dst runs, so the callback never sees it still open.
            CommonUtilBase.DeleteConnectDialog();
            dst(result);
        }, subject, message);
    }
}
