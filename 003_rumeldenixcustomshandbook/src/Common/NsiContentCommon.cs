namespace ru.meldenix.customs.handbook.Common
{
    /// <summary>
    /// Base of the reference-data content classes: their access to the open databases.
    /// </summary>
    public abstract class NsiContentCommon
    {
        public static GlobalObjs Globals => ApplicationCommon.Globals;
    }

    /// <summary>
    /// Base of the tree contents. A tree row's position index is right-aligned in a fixed width
    /// and each level adds TreeViewOffsetWidth characters: the children of an index start with the
    /// index shifted down one level, and a parent is the child's index shifted up. An index that
    /// fills the width (a customs post) has no level below it, so no row starts with its shift.
    /// </summary>
    public abstract class TreeViewContentCommon : NsiContentCommon
    {
        public const int TreeViewOffsetWidth = 2;

        protected static string ShiftPositionDown(string index) =>
            index.Length > TreeViewOffsetWidth ? (index[0] == ' ' ? index.Substring(TreeViewOffsetWidth) : index + " ") : string.Empty;

        protected static string ShiftPositionUp(string index) =>
            new string(' ', TreeViewOffsetWidth) + index.Substring(0, index.Length - TreeViewOffsetWidth);
    }

    /// <summary>
    /// Word modes of a qualifier search, as QualifierSearchContent.SearchMode holds them.
    /// </summary>
    public static class QualifierSearchMode
    {
        public const int AllWords = (int)SearchModes.smAll;
        public const int AnyWord = (int)SearchModes.smAny;
        public const int AND = AllWords;
    }

    /// <summary>
    /// Word modes of the country combo search.
    /// </summary>
    public static class ComboSearchMode
    {
        public const int AllWords = QualifierSearchMode.AllWords;
        public const int AnyWord = QualifierSearchMode.AnyWord;
    }
}
