/*
 * Holds the store's player-object and background product lists and converts them to and from XML.
 * Save writes the whole container to a file. Load and LoadFromText read it back from a file or a
 * string, using a reader that rejects DTDs.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

[XmlRoot("StoreProducts")]
public class ProductContainer
{
	/// <summary>
	/// Serialises as a PlayerObjects element with one Product element per entry. BackGrounds names
	/// no item element, so its entries also use the type name Product.
	/// </summary>
	[XmlArray("PlayerObjects")]
	[XmlArrayItem("Product")]
	public List<Product> PlayerObjects;

	[XmlArray("BackGrounds")]
	public List<Product> BackGrounds;


	public void Save(string path)
	{
		var serializer = new XmlSerializer(typeof(ProductContainer));
		// FileMode.Create replaces any existing file at path.
		using(var stream = new FileStream(path, FileMode.Create))
		{
			serializer.Serialize(stream, this);
		}
	}

	public static ProductContainer Load(string path)
	{
		var serializer = new XmlSerializer(typeof(ProductContainer));
		// FileMode.Open throws if the file does not exist.
		using(var stream = new FileStream(path, FileMode.Open))
		using(var reader = XmlReader.Create(stream, SafeReaderSettings()))
		{
			return serializer.Deserialize(reader) as ProductContainer;
		}
	}

	//Loads the xml directly from the given string.
	public static ProductContainer LoadFromText(string text) 
	{
		var serializer = new XmlSerializer(typeof(ProductContainer));
		using(var reader = XmlReader.Create(new StringReader(text), SafeReaderSettings()))
		{
			return serializer.Deserialize(reader) as ProductContainer;
		}
	}

	/// <summary>
	/// With DTD processing prohibited, any input containing a DOCTYPE throws an XmlException, and
	/// the null resolver stops the reader from fetching external resources.
	/// </summary>
	private static XmlReaderSettings SafeReaderSettings()
	{
		var readerSettings = new XmlReaderSettings();
		readerSettings.DtdProcessing = DtdProcessing.Prohibit;
		readerSettings.XmlResolver = null;
		return readerSettings;
	}
}
