/*
 * Thin wrappers over Mapster's Adapt that map an object, a list or a Pagination to a destination
 * type by matching property names. The list and page overloads name both element types explicitly.
 */
using Mapster;

namespace GALREVAN.Framework.Common.Extensions;

public static class MappingExtensions
{
    public static TDest AutoMap<TSource, TDest>(this TSource source)
    {
        return source.Adapt<TDest>();
    }

    public static List<TDest> AutoMap<TSource, TDest>(this List<TSource> source)
    {
        return source.Adapt<List<TDest>>();
    }

    public static Pagination<TDest> AutoMap<TSource, TDest>(this Pagination<TSource> source)
    {
        return source.Adapt<Pagination<TDest>>();
    }
}
