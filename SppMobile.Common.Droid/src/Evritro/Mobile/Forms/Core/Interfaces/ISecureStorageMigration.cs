namespace Evritro.Mobile.Forms.Core.Interfaces;

/// <summary>
/// Moves the values a previous version of the app kept in its own secure store into the secure
/// storage.
/// </summary>
public interface ISecureStorageMigration
{
    /// <summary>
    /// Migrates the values once; later calls do nothing.
    /// </summary>
    void Migrate();
}
