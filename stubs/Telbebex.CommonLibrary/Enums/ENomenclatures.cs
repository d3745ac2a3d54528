// Replaces the nomenclature kind enum of the maker's common library.
namespace Telbebex.CommonLibrary.Enums
{
    /// <summary>
    /// Kinds of nomenclature (the program's lists of items, partners and their groups).
    /// </summary>
    public enum ENomenclatures
    {
        Item,
        ItemsGroup,
        Partners,
        PartnersGroup
    }
}
