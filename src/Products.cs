/*
 * A public-field record of a product. Its only constructor is private, so instances can be made
 * only inside the class.
 */
using UnityEngine;

public class Products {

	public string name;
	public string definition;
	public string type;
	public string location;
	public string currency;
	public float value;
	public float[] colour;

	private Products(string newName, string newDefinition, string newType, string newLocation, string newCurrency,
		float newValue){
		name = newName;
		definition = newDefinition;
		type = newType;
		location = newLocation;
		currency = newCurrency;
		value = newValue;
	}
}
