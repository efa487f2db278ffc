/*
 * Pairs a currency string with an integer amount; [Serializable] lets Unity serialize its public
 * fields.
 */
using UnityEngine;
using System;

[Serializable]
public class Price
{
    public string currency;
    public int value;

}
