/*
 * Checks that a product catalogue written by Save comes back unchanged through both Load from a
 * path and LoadFromText. It also checks that a document carrying a DOCTYPE is rejected.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Xunit;

public class ProductContainerTests
{
    [Fact]
    public void SavedCatalogueLoadsBackFromFileAndText()
    {
        ProductContainer container = new ProductContainer
        {
            PlayerObjects = new List<Product> { new Product("Ball", "A ball", "player", "http://shop.test/ball", "EUR", 1.5f) { colour = new[] { 1f, 0, 0 } } },
            BackGrounds = new List<Product> { new Product("Night", "Dark", "background", "http://shop.test/night", "USD", 2) }
        };
        string path = Path.GetTempFileName();
        container.Save(path);
        // Both loaders must yield the same fields, including the colour array and a whole-number
        // amount that is read back as 2f.
        foreach (ProductContainer loaded in new[] { ProductContainer.Load(path), ProductContainer.LoadFromText(File.ReadAllText(path)) })
        {
            Product ball = loaded.PlayerObjects[0];
            Assert.Equal(("Ball", "A ball", "player", "http://shop.test/ball", "EUR", 1.5f), (ball.name, ball.definition, ball.type, ball.getUrl(), ball.currency, ball.amount));
            Assert.Equal(new[] { 1f, 0, 0 }, ball.colour);
            Assert.Equal(("Night", 2f), (loaded.BackGrounds[0].name, loaded.BackGrounds[0].amount));
        }
        File.Delete(path);
    }

    [Fact]
    public void DocumentWithDoctypeIsRefused()
    {
        string xml = "<?xml version=\"1.0\"?><!DOCTYPE StoreProducts [<!ENTITY e \"x\">]><StoreProducts><PlayerObjects /></StoreProducts>";
        // The refusal surfaces as an InvalidOperationException whose inner exception is the
        // XmlException raised for the DOCTYPE.
        var refused = Assert.Throws<System.InvalidOperationException>(() => ProductContainer.LoadFromText(xml));
        Assert.IsType<XmlException>(refused.InnerException);
    }
}
