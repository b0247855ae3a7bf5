/// <summary>
/// Lists the ways of saving data, with NOTSET for when none has been chosen.
/// </summary>
public enum SaveMethod
{
    STORAGECONTAINER,
    ISOLATEDSTORAGE,
    STORAGEFOLDER,
    METROSTORAGE,
    NOTSET
}
