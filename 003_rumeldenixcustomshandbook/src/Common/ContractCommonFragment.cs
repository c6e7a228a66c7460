using ru.meldenix.customs.handbook.Models;

namespace ru.meldenix.customs.handbook.Common
{
    /// <summary>
    /// A page of a contract calculator (head, goods, payments): it shows the Contract held in
    /// ContractBundle.
    /// </summary>
    public abstract class ContractCommonFragment : ContractBaseFragment
    {
        protected ContractModel Contract => ContractBundle.Contract;
    }
}
