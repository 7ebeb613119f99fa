/*
 * Assembles a RoomSelectWindow by calling the builder's steps in a fixed order (create the window,
 * attach the enter manager, the room list acquisition and the back command) and then returns the
 * built window.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using MyRoom;

namespace MyRoomEnter
{
    public class RoomSelectWindowDirector
    {
        public RoomSelectWindowDirector()
        {
        }

        public RoomSelectWindow Create( IRoomSelectWindowBuilder builder )
        {
            builder.CreateWindow();
            builder.SetRoomEnterManager();
            builder.SetRoomListAcquisition();
            builder.SetBackButtonCommand();
            return builder.GetWindow();
        }
    }
}
