/*
 * Describes a store item: name, definition, type, location, currency, price and an optional colour
 * array. ProductContainer reads and writes it as XML.
 */
using UnityEngine;

public class Product {

	private string _name;
	private string _currency;
	private float _amount;

	public string definition;
	public string type;
	public string location;
	public float[] colour;

	// XmlSerializer needs a parameterless constructor.
	private Product(){
	}

	public Product(string newName, string newDefinition, string newType, string newLocation, string newCurrency,
		float newValue){
		name = newName;
		definition = newDefinition;
		type = newType;
		location = newLocation;
		currency = newCurrency;
		amount = newValue;
	}
	/// <summary>
	/// These public properties over the private fields are what XmlSerializer writes as the name,
	/// currency and amount elements.
	/// </summary>
	public string name
	{
		get { return _name; }

		set { _name = value; }
	}
	public string currency
	{
		get { return _currency; }

		set { _currency = value; }
	}
	public float amount
	{
		get { return _amount; }

		set { _amount = value; }
	}

	/// <summary>
	/// Returns location unchanged.
	/// </summary>
	public string getUrl(){
		return location;
	}
}
