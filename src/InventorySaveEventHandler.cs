/// <summary>
/// Called when CommonInventoryData.Save has been answered by the server.
/// </summary>
public delegate void InventorySaveEventHandler(bool success, object inUserData);
