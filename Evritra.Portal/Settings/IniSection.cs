using System.Collections.Generic;

namespace Evritra.Portal.Settings
{
    /// <summary>
    /// Ini配置片段对象
    /// </summary>
    public class IniSection
    {
        /// <summary>
        /// 注释
        /// </summary>
        public string Comment { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 条目列表
        /// </summary>
        public List<IniItem> Items { get; set; }

        /// <summary>
        /// 初始化一个实例
        /// </summary>
        public IniSection()
        {
            Items = new List<IniItem>();
        }
        /// <summary>
        /// 初始化一个实例
        /// </summary>
        /// <param name="name"></param>
        /// <param name="comment"></param>
        public IniSection(string name, string comment)
        {
            // Name and comment are stored as passed; null is allowed and Items starts empty.
            Name = name;
            Comment = comment;
            Items = new List<IniItem>();
        }
    }

    /// <summary>
    /// Ini条目对象
    /// </summary>
    public class IniItem
    {
        /// <summary>
        /// 键
        /// </summary>
        public string Key { get; set; }
        /// <summary>
        /// 值
        /// </summary>
        public string Value { get; set; }
        /// <summary>
        /// 注释
        /// </summary>
        public string Comment { get; set; }
        /// <summary>
        /// 初始化一个实例
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <param name="comment"></param>
        public IniItem(string key, string value, string comment)
        {
            // Values are stored as given, with no trimming or checking of key, value or comment.
            Key = key;
            Value = value;
            Comment = comment;
        }
    }
}
