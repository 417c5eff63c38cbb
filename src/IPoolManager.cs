/// <summary>
/// A pool of objects that lives for the whole session: built once in mainScene, put back before
/// each game or menu scene (MainManager).
/// </summary>
public interface IPoolManager
{
	void InitializePool();
	void ResetPool();
}
