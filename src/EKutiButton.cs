/*
 * Names seven buttons, three for each of two players plus a menu button, numbered zero to six.
 */
using UnityEngine;

public enum EKutiButton
{
	P1_LEFT = 0,
	P1_MID,
	P1_RIGHT,
	P2_LEFT,
	P2_MID,
	P2_RIGHT,
	MENU
}
