/*
 * Debug helpers whose calls the compiler removes unless the DEBUG symbol is defined, or
 * DEBUG_EXECUTION_ORDER for the execution-order log, so release builds run none of them.
 */
using UnityEngine;
using System.Reflection;
using System.Text;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

public static class DebugUtils
{
	/// <summary>
	/// A false condition logs the message and then throws a bare exception, which stops execution
	/// at the assert.
	/// </summary>
	[Conditional("DEBUG")]
	static public void Assert(bool condition, string message)
	{
		if (condition == false)
		{
			Debug.LogError(message);
			throw new System.Exception(); //ASSERT!
		}
	}

	/// <summary>
	/// Logs only when error is true, and passes the object as context so clicking the log selects
	/// it.
	/// </summary>
	[Conditional("DEBUG")]
	static public void RequireComponentError (bool error, string componentName, string componentRequiredName, GameObject gameObject)
	{
		if (error)
			Debug.LogError ( componentName + " require the object (" + gameObject.name + ") to have a " + componentRequiredName + " component", gameObject);
	}
	
	[Conditional("DEBUG_EXECUTION_ORDER")]
	static public void LogExecutionOrder(string log, GameObject gameObject = null)
	{
		Debug.Log( log, gameObject );
	}
	
	[Conditional("DEBUG")]
	static public void PrintFieldsName(System.Object objectToParse)
	{
		StringBuilder logStringBuilder = new StringBuilder();
		logStringBuilder.Append("\n\t\t\t\t");
		
        // Lists the public and non-public instance fields of the runtime type, and logs each one
        // with the type of its current value rather than its declared type.
        FieldInfo[] fields = objectToParse.GetType().GetFields(BindingFlags.NonPublic | 
                                        BindingFlags.Public | 
                                        BindingFlags.Instance);
        foreach(FieldInfo field in fields)
        {
			System.Object value = field.GetValue(objectToParse);
			if(value == null)
			{
				logStringBuilder.AppendFormat ("{0} is null\n\t\t\t\t", field.Name);
			}
			else
			{
                logStringBuilder.AppendFormat ("{0} ({1})\n\t\t\t\t", 
					field.Name, value.GetType().Name);
			}
        }
		
		Debug.Log(logStringBuilder.ToString());
	}
}
