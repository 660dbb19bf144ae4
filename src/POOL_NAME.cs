/// <summary>
/// Names of the PoolManager pools; the name is used as text, POOL_NAME.Pool.ToString().
/// </summary>
public enum POOL_NAME
{
	Pool = 0,
}
