/*
 * Builds an OpenWindow by calling an IOpenWindowBuilder's steps in a fixed order: the window is
 * created first, configured step by step, and returned last through GetWindow.
 */
using UnityEngine;

namespace MyRoomEnter 
{
    public class OpenWindowDirector
    {
        public OpenWindow Create(IOpenWindowBuilder builder)
        {
            builder.CreateWindow();
            
            builder.SetRoomBuyManager();
            builder.SetPossessionMoney();
            builder.SetLevel();
            builder.SetSampleRoomButtonState();
            builder.SetRoomBuyDialogOKCommand();
            builder.SetCancelButtonCommand();
            
            builder.SetSampleRoomButtonCommand();
            return builder.GetWindow();
        }
    }
}
