/*
 * A Window subtype with no members of its own, so it only inherits Window's Awake reparenting.
 */
using UnityEngine;

public class PopUpRateMe : Window {

}
