/*
 * Hidden-object scene of Loc_09, using HODefault behaviour unchanged.
 */
using UnityEngine;

public class Loc_09_HO : HODefault {}
