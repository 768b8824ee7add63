/*
 * Two plugin classes implement IPluginEx and IPluginEx2 in the same way: each returns a display
 * text, answers a permission check, and pairs a module name string from ReplaceModule with a form
 * type from MappingType.
 */
using System;
using System.Windows.Forms;
using PluginManager;


namespace Enhancement
{
    /// <summary>
    /// 由外部进行积分抵扣金额设置
    /// </summary>
    public class ExtenDataIntegralAmount : IPluginEx, IPluginEx2
    {
        /// <summary>
        /// 功能名称
        /// </summary>
        /// <returns></returns>
        public string GetText()
        {
            return "积分抵减设置";
        }

        /// <summary>
        /// 是否有权限
        /// </summary>
        /// <returns></returns>
        public bool IsHaveRight()
        {
            // Permission is whatever the access-right manager reports for the "IntegralAmount"
            // key.
            return Torvoza.Eip.AccessRightManager.IsHaveRight("IntegralAmount");
        }

        public string ReplaceModule()
        {
            // This name is read together with MappingType's result.
            return "Torvoza.Vip.IntegralAmountForm";
        }

        public Type MappingType()
        {
            return typeof(IntegralAmountForm);
        }
    }

    /// <summary>
    /// 由外部进行积分抵用
    /// </summary>
    public class ExtenDataReduceIntegral : IPluginEx, IPluginEx2
    {
        /// <summary>
        /// 功能名称
        /// </summary>
        /// <returns></returns>
        public string GetText()
        {
            return "抵减积分";
        }

        /// <summary>
        /// 是否有权限
        /// </summary>
        /// <returns></returns>
        public bool IsHaveRight()
        {
            // Unlike the class above, this always returns false.
            return false;
        }

        public string ReplaceModule()
        {
            return "Regent.Vip.FormReduceIntegral";
        }

        public Type MappingType()
        {
            // typeof is checked when compiling, but the string in ReplaceModule is not.
            return typeof(FormReduceIntegral);
        }
    }
}
