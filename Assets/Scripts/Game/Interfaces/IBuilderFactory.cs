using System;

/// <summary>Makes the builder of a common window of the given type and hands it over when ready.</summary>
public interface IBuilderFactory
{
	void CreateBuilder(Action<ICommonWindowBuilder> dst, byte window_type);
}
