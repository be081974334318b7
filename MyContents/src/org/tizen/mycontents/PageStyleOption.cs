namespace org.tizen.mycontents
{
    /// <summary>
    /// the page style option, there are 7 elements in it.
    /// 0, agent,
    /// 1, pageStyle, the page style,
    /// 2, pageOrder, the page order,
    /// 3, groupIndex, the group index,
    /// 4, row, the row number,
    /// 5, column, the column number,
    /// 6, needPadding.
    /// </summary>
    public struct PageStyleOption
    {
        /// <summary>
        /// Field order follows the documented seven-element list, agent first.
        /// </summary>
        public int param_agent;
        public int param_page_style;
        public int param_page_order;
        public int param_group_index;
        public int param_row;
        public int param_column;
        /// <summary>
        /// A byte rather than a bool, used as a flag: nonzero means padding is needed.
        /// </summary>
        public byte param_need_padding;
    }
}
