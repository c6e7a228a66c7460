namespace ru.meldenix.customs.handbook.Common
{
    /// <summary>
    /// What the contract calculators share: the titles of the contract's pages (head, goods,
    /// payments) and the tables of the personal-use reference, by PersonalNsiTableTypes.
    /// </summary>
    public static class ContractsCommon
    {
        public class PersonalNsiDescriptor
        {
            public PersonalNsiDescriptor(string tableName, string alias, string fkName)
            {
                TableName = tableName;
                Alias = alias;
                FKName = fkName;
            }

            public string TableName { get; }
            public string Alias { get; }

            /// <summary>The key to the parent table's row; empty for the top level.</summary>
            public string FKName { get; }
        }

        public static readonly string[] ContractPageTitles = { "Контракт", "Товары", "Платежи" };

        public static readonly PersonalNsiDescriptor[] PersonalNsiDescriptors =
        {
            new PersonalNsiDescriptor("PersonalUseCategories", "c", string.Empty),
            new PersonalNsiDescriptor("PersonalUseGroups", "g", "fk_PersonalUseCategories"),
            new PersonalNsiDescriptor("PersonalUseGoods", "d", "fk_PersonalUseGroups"),
            new PersonalNsiDescriptor("PersonalUsePrices", "p", "fk_PersonalUseGoods"),
        };
    }
}
