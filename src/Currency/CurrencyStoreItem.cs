/*
 * One store entry: display text and texture, a game-currency price, a decimal real-money price,
 * and the identifiers Id and NameCode.
 */
namespace Brarovan.Currency
{
    public class CurrencyStoreItem
    {
        public string Name { get; set; }

        public string NameCode { get; set; }

        public string Description { get; set; }

        public int CurrencyPrice { get; set; }

        public decimal moneyPrice { get; set; }

        public int Id { get; set; }

        public string TextureName { get; set; }
    }
}
