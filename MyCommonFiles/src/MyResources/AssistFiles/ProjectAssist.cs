/*
 * Defines an attached boolean property, IsOutPut, defaulting to false, that any WPF element can
 * carry and that is read and written through GetIsOutPut and SetIsOutPut.
 */
using System.Windows;

namespace MyCommonFiles.MyResources.AssistFiles
{
    /// <summary>
    /// 关联存储属性
    /// </summary>
    public static class ProjectAssist
    {


        public static readonly DependencyProperty IsOutPutProperty =
           DependencyProperty.RegisterAttached("IsOutPut", typeof(bool), typeof(ProjectAssist), new PropertyMetadata(false));

        public static bool GetIsOutPut(DependencyObject element)
        {
            return (bool)element.GetValue(IsOutPutProperty);
        }

        public static void SetIsOutPut(DependencyObject element, bool value)
        {
            element.SetValue(IsOutPutProperty, value);
        }






    }



}
