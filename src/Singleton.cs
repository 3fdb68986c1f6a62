using UnityEngine;
/// <summary>
/// script base, can be inherited
/// </summary>
public class Singleton<T> where T : Singleton<T>
{
    /// <summary>
    /// One field per closed generic type T, so each subclass gets its own transform.
    /// </summary>
    private static Transform mTrans = null;

    public static Transform Trans
	{
		get{
			// Uses Unity's null check, so a destroyed transform is also recreated on next access.
			if(mTrans == null)
			{
				mTrans = UTools.CreateTransform<T>();
			}
			return mTrans;
		}
	}
}
