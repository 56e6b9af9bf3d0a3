namespace Configurations;

/// <summary>
///   Classe di risorsa fortemente tipizzata per la ricerca di stringhe localizzate e così via.
/// </summary>
// Questa classe è stata generata automaticamente dalla classe StronglyTypedResourceBuilder.
// tramite uno strumento quale ResGen o Visual Studio.
// Per aggiungere o rimuovere un membro, modificare il file con estensione ResX ed eseguire di nuovo ResGen
// con l'opzione /str oppure ricompilare il progetto VS.
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
internal sealed class Resources
{

    /// <summary>
    /// Built on first use by GetResourceManager and reused for every lookup afterwards.
    /// </summary>
    private static global::System.Resources.ResourceManager resourceMan;

    private static global::System.Globalization.CultureInfo resourceCulture;

    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal Resources()
    {
    }

    /// <summary>
    ///   Restituisce l'istanza memorizzata nella cache di ResourceManager utilizzata da questa classe.
    /// </summary>
    internal static global::System.Resources.ResourceManager GetResourceManager()
    {
        // Created lazily without a lock. Two threads may each build a manager, and the last
        // assignment wins; both are built the same way.
        if ((object.ReferenceEquals(resourceMan, null)))
        {
            // The base name comes from a string lookup; the resources are read from this class's
            // assembly.
            global::System.Resources.ResourceManager temp
                        = new global::System.Resources.ResourceManager(StringResources.LookupString(1477080959), typeof(Resources).Assembly);
            resourceMan = temp;
        }
        return resourceMan;
    }

    /// <summary>
    ///   Combina le impostazioni cultura correnti per ogni chiamata di ricerca risorse, utilizzando questa
    ///   proprietà della classe di risorsa fortemente tipizzata.
    /// </summary>
    internal static global::System.Globalization.CultureInfo GetResourceCulture()
    {
        // While this is null, ResourceManager lookups use the current UI culture.
        return resourceCulture;
    }

    /// <summary>
    /// Applies to every later property read; null returns lookups to the current UI culture.
    /// </summary>
    internal static void SetResourceCulture(global::System.Globalization.CultureInfo value)
    {
        resourceCulture = value;
    }

    /// <summary>
    ///   Title of the server settings page.
    /// </summary>
    internal static string TorrentServerConfiguration
    {
        get
        {
            // Each read asks the manager again, so a culture set later applies to the next read.
            // GetString returns null when no culture holds the key.
            return GetResourceManager().GetString("TorrentServerConfiguration", resourceCulture);
        }
    }

    /// <summary>
    ///   Name of the extension that holds the server and folder settings pages.
    /// </summary>
    internal static string Torrent
    {
        get
        {
            return GetResourceManager().GetString("Torrent", resourceCulture);
        }
    }

    /// <summary>
    ///   Title of the default folder settings page.
    /// </summary>
    internal static string TorrentTemporaryLeanFilePath
    {
        get
        {
            return GetResourceManager().GetString("TorrentTemporaryLeanFilePath", resourceCulture);
        }
    }
}
