/*
 * Declares an empty class whose only member is a constructor that does nothing.
 */
using EasyJSON;
using AvoEx;

public class AppleInApp
{
	public AppleInApp()
	{
	}
	

}
