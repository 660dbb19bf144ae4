/// <summary>
/// Names of child objects of the purchase prefab, one for each store service.
/// </summary>
public enum POOL_PREFAB_TYPE
{
	iOS_Store_Kit = 0,
}
