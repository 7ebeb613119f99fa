using System;
using UnityEngine;

/// <summary>Swaps the shaders of a renderer and restores them.</summary>
public interface IShaderConverter
{
	void ConvertShader(Func<Shader, Shader> converter);
	void ResetShader();
	void TerminateShader();
}

/// <summary>Finds an object around a point.</summary>
public interface IObjectSensor
{
	GameObject GetObject(Predicate<GameObject> dst);
}
