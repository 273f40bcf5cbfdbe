/*
 * Registers the shared services with the dependency-injection container; SQLiteDBService is a
 * singleton, so every consumer shares one connection and its initialization flag.
 */
using Microsoft.Extensions.DependencyInjection;
using NotepadApp.Common.Implementations;
using NotepadApp.Common.Interfaces;

namespace NotepadApp.Common;

public static class CommonServiceCollection
{
    public static void Initialize(IServiceCollection serviceCollection)
    {
        RegisterCommonThings(serviceCollection);
    }

    private static void RegisterCommonThings(IServiceCollection serviceCollection)
    {
        serviceCollection.AddSingleton<ISQLiteDBService, SQLiteDBService>();
    }
}
