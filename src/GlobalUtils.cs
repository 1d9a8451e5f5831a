/*
 * Static helpers for digit formatting without number formatting, speed conversion, frustum
 * visibility tests and finding named biped bones under an object.
 */
using UnityEngine;
using System.Text;
using System;

public static class GlobalUtils 
{
	public static string GenerateFileName(string context)
	{
        // The timestamp has one-second resolution, so two calls within the same second return the
        // same name.
        return (context + "_" + DateTime.Now.ToString( "yyyyMMddHHmmss"));
	}
	
	public enum BipedBoneType { LeftHand, RightHand, Head };
	
	public static void AppendDoubleDigitNumberToStringBuffer(StringBuilder stringToUse, int number)
	{
		// Values above 99 are clamped, so 123 writes "99", while 57 splits into 5 and 7 and writes
		// "57".
		if(number > 99)
		{
			number = 99;
		}
		
		int firstDigit = number / 10;
		int secondDigit = number % 10;
		
		AppendSingleDigitToStringBuffer(stringToUse, firstDigit);
		AppendSingleDigitToStringBuffer(stringToUse, secondDigit);
	}
	
	public static void AppendSingleDigitToStringBuffer(StringBuilder stringToUse, int digit)
	{
		if(digit > 9)
		{
			digit = 9;
		}
		
		// Each digit maps to a literal string, so no number formatting runs; a negative digit
		// falls to the default and writes a dash.
		switch(digit)
		{
		case 0:
			stringToUse.Append("0"); break;
		case 1:
			stringToUse.Append("1"); break;
		case 2:
			stringToUse.Append("2"); break;
		case 3:
			stringToUse.Append("3"); break;
		case 4:
			stringToUse.Append("4"); break;
		case 5:
			stringToUse.Append("5"); break;
		case 6:
			stringToUse.Append("6"); break;
		case 7:
			stringToUse.Append("7"); break;
		case 8:
			stringToUse.Append("8"); break;
		case 9:
			stringToUse.Append("9"); break;
		default:
			stringToUse.Append("-"); break;
		}
	}

	public static float getDeltaInGameUnitRelativeToPlayerSpeed(Runner_Movement playerMovement, float multiplier)
	{
		float speedInMeterPerSec = playerMovement.CalculateDistanceIncrease();
		// Scales the per-second distance by 100 and then by the multiplier: 3 per second with a
		// multiplier of 0.5 gives 150.
		float speedInGameUnitPerSec = speedInMeterPerSec * 100.0f * multiplier;
		
		return speedInGameUnitPerSec;
	}
	
	public static bool IsObjectVisibleByCamera(Collider objectCollider, FrustumPlanes frustumPlanes)
	{
		bool objectIsVisible = false;
		
		// A disabled collider counts as not visible, and its bounds are not tested.
		if(objectCollider.enabled)
		{
			objectIsVisible = IsObjectVisibleByCamera(objectCollider.bounds, frustumPlanes);
		}
		
		return objectIsVisible;
	}
	
	public static bool IsObjectVisibleByCamera(Renderer objectRenderer, FrustumPlanes frustumPlanes)
	{
		return IsObjectVisibleByCamera(objectRenderer.bounds, frustumPlanes);
	}
	
	public static bool IsObjectVisibleByCamera(Bounds objectBounds, FrustumPlanes frustumPlanes)
	{
		return GeometryUtility.TestPlanesAABB(frustumPlanes.planes, objectBounds);
	}
	
	public static Transform GetBipedBoneTransform(GameObject objectRoot, BipedBoneType boneType)
	{
		// This default name remains only for a boneType value outside the three cases below.
		string boneName = "Bip01";
		switch(boneType)
		{
			case BipedBoneType.LeftHand: 	boneName = "Bip01 L Hand"; break;
			case BipedBoneType.RightHand:	boneName = "Bip01 R Hand"; break;
			case BipedBoneType.Head: 		boneName = "Bip01 Head"; break;
		}
		
		Transform spineTransform = null;
		
		// The search includes the root itself and returns the first transform whose name matches
		// exactly, or null when none does.
		Transform[] allBoneInObject = objectRoot.GetComponentsInChildren<Transform>();
		foreach(Transform bone in allBoneInObject)
		{
			if(bone.name == boneName)
			{
				spineTransform = bone;
				break;
			}
		}
		
		return spineTransform;
	}
}
