/*
 * Assembles a monster list window from a builder in a fixed order: the window is created first,
 * then titled, filled, and given its back command.
 */
using UnityEngine;

namespace MobBook
{
	public class MobListWindowDirector
	{
		public MobListWindow Create(IMobListWindowBuilder builder)
		{
			builder.CreateWindow();
			builder.SetLeftTitleText();
			builder.SetMobs();
			builder.SetBackButtonCommand();

			return builder.GetWindow();
		}
	}
}
