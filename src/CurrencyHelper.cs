/*
 * Turns the ISO 4217 code the store reports with a price (for example "USD") into the symbol
 * shown before the price; a code without a known symbol is shown as the code itself.
 */
using System.Collections.Generic;

public static class CurrencyHelper
{
    private static readonly Dictionary<string, string> _currencySymbols = new Dictionary<string, string>
    {
        { "USD", "$" },
        { "KRW", "\u20A9" },
        { "JPY", "\u00A5" },
        { "CNY", "\u00A5" },
        { "EUR", "\u20AC" },
        { "GBP", "\u00A3" },
        { "RUB", "\u20BD" },
        { "INR", "\u20B9" },
        { "TWD", "NT$" },
        { "HKD", "HK$" },
        { "AUD", "A$" },
        { "CAD", "CA$" },
        { "BRL", "R$" },
    };

    public static string GetCurrencySymbol(string isoCurrencyCode)
    {
        if (string.IsNullOrEmpty(isoCurrencyCode))
            return string.Empty;

        string symbol;
        return _currencySymbols.TryGetValue(isoCurrencyCode.ToUpperInvariant(), out symbol) ? symbol : isoCurrencyCode;
    }
}
