/*
 * Calls a builder to allocate the array, then to fill it, and returns the finished array.
 */
using UnityEngine;

public class AtlasPearArrayDirector
{
    public AtlasPearArrayDirector() { }

    public AtlasPearArray Create(IAtlasPearArrayBuilder builder)
    {
        builder.CreateAtlasPearArray();
        builder.SetAtlas();

        return builder.GetAtlasPearArray();
    }
}
