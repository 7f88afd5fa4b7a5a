/*
 * Holds one display row: an id, type, number, date, order and item kind, plus two flags that
 * bindings read through derived properties, Current as a colour name and IsTransfered as a
 * visibility.
 */
using System;
using System.Windows;
using MiteNia.Gestion.Service.Data.Enum;

namespace MiteNia.WPF.Gestion.ViewModel
{
    public class ItemWorkflow
    {
        public int Id { get; set; }
        public string Type { get; set; }
        public string Number { get; set; }
        public DateTime Date { get; set; }
        public bool Current { get; set; }
        public bool IsTransfered { get; set; }
        public int Order { get; set; }
        public ItemsEnum ItemId { get; set; }
        public string BgColor => Current ? "SpringGreen" : "White";
        public Visibility ToVisibility => IsTransfered ? Visibility.Visible : Visibility.Collapsed;

        public void SetCurrent()
        {
            Current = true;
        }
    }
}
