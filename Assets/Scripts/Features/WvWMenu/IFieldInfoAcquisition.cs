/*
 * Field info by field number, refreshed by a coroutine update, plus the login field.
 */
using System;
using UnityEngine;

namespace WvWMenu
{
	public interface IFieldInfoAcquisition
	{
		FieldInfo GetFieldInfo(int field_no);
		Coroutine UpdateStart(Action dst);
		int login_field_no { get; }
	}
}
