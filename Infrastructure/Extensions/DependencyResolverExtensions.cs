/*
 * Wraps Splat service lookup so that a missing registration fails fast: both overloads throw
 * InvalidOperationException naming the type when the resolver returns null, instead of handing
 * null to the caller.
 */
using System;
using Splat;

namespace Infrastructure.Extensions;

public static class DependencyResolverExtensions
{
    public static TService GetRequiredService<TService>(
        this IReadonlyDependencyResolver resolver)
    {
        TService service = resolver.GetService<TService>();

        if (service is null)
        {
            throw new InvalidOperationException($"Failed to resolve object of type {typeof(TService)}");
        }

        return service;
    }

    public static object GetRequiredService(
        this IReadonlyDependencyResolver resolver, 
        Type type)
    {
        object service = resolver.GetService(type);

        if (service is null)
        {
            throw new InvalidOperationException($"Failed to resolve object of type {type}");
        }

        return service;
    }
}
