/*
 * Abstract holder of a static call entry taking a class name, a method name and arguments.
 */
using Dict = System.Collections.Generic.Dictionary<string, object>;

public abstract class MNProxyPool
{
	protected MNProxyPool() {}
	
	public static void CallStatic( string className, string methodName, params object[] args )
	{
	}
}
