/*
 * Wraps one PaymentItem for binding. Each item property reads and writes straight through to the
 * wrapped object and raises a change notification, so edits show up in the instance that
 * PaymentItem returns. The parameterless constructor starts from a new empty item, unselected; the
 * other constructor wraps the given item and starts selected. ExerciceId and IsSelected live only
 * in the view model, not in the item.
 */
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;

namespace MiteNia.WPF.Gestion.ViewModel.Common
{
  public class PaymentItemViewModel : ViewModelBase
  {
    private PaymentItem _item;
    private bool _isSelected;


    public PaymentItem PaymentItem => _item;

    public bool IsSelected
    {
      get => _isSelected;
      set
      {
        _isSelected = value;
        RaisePropertyChanged(nameof(IsSelected));
      }
    }

    public int PaymentId
    {
      get => _item.PaymentId;
      set
      {
        _item.PaymentId = value;
        RaisePropertyChanged(nameof(PaymentId));
      }
    }

    public int ItemId
    {
      get => _item.ItemId;
      set
      {
        _item.ItemId = value;
        RaisePropertyChanged(nameof(ItemId));
      }
    }

    /// <summary>
    /// ItemTypeId and ItemType are int and enum views of the same field. Setting one raises a
    /// notification only for its own name, so a binding to the other is not told of the change.
    /// </summary>
    public int ItemTypeId
    {
      get => (int) _item.ItemTypeId;
      set
      {
        _item.ItemTypeId = (ItemsEnum) value;
        RaisePropertyChanged(nameof(ItemTypeId));
      }
    }

    public ItemsEnum ItemType
    {
      get => _item.ItemTypeId;
      set
      {
        _item.ItemTypeId = value;
        RaisePropertyChanged(nameof(ItemType));
      }
    }

    public string Number
    {
      get => _item.Number;
      set
      {
        _item.Number = value;
        RaisePropertyChanged(nameof(Number));
      }
    }

    public double Amount
    {
      get => _item.Amount;
      set
      {
        _item.Amount = value;
        RaisePropertyChanged(nameof(Amount));
      }
    }

    public double Advance
    {
      get => _item.Advance;
      set
      {
        _item.Advance = value;
        RaisePropertyChanged(nameof(Advance));
      }
    }

    public int ExerciceId { get; set; }

    public PaymentItemViewModel()
    {
      _item = new PaymentItem();
    }

    public PaymentItemViewModel(PaymentItem item)
    {
      _item = item;
      _isSelected = true;
    }
  }
}
