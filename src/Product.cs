/*
 * Describes a product someone can buy, by type and quality, with duration, currency and cost.
 * FindProduct returns the first entry in GameManager.Products that matches both type and quality,
 * or null.
 */
using System;

[Serializable]
public class Product
{
    public ProductType productType;
    public ProductQualityType productQualityType;
    public int duration;

    public MoneyType moneyType;
    public int cost;

    public Product() { }


    public static Product FindProduct(ProductType type, ProductQualityType quality) {
        foreach (Product product in GameManager.Products) {
            if (product.productType == type && product.productQualityType == quality) {
                return product;
            }
        }
        return null;
    }
}
