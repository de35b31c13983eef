/*
 * Wraps a list of MenuPreGuias in an ObservableCollection exposed through Items, so bindings hear
 * both changes to the items and replacement of the whole collection.
 */
using Xamarin.Forms;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using dorvira.Clases;


namespace dorvira
{
    class ItemList : INotifyPropertyChanged
    {
        #region Variables
        public ObservableCollection<MenuPreGuias> _items;
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Constructores de Clase
        protected virtual void OnPropertyChanged(string propertyName)
        {

            // Without this check, raising the event with no subscribers would throw a
            // NullReferenceException.
            if (PropertyChanged == null)
                return;
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        public ItemList(List<MenuPreGuias> itemList)
        {
            // Items is set first, which raises a change for Items, and then each entry of itemList
            // is copied in order; a null itemList throws in the foreach.
            Items = new ObservableCollection<MenuPreGuias>();
            foreach (MenuPreGuias item in itemList)
            {
                Items.Add(item);
            }
        }
        #endregion


        #region Propiedades
        public ObservableCollection<MenuPreGuias> Items
        {
            get
            {
                return _items;
            }
            set
            {
                _items = value;
                OnPropertyChanged("Items");
            }
        }
        #endregion


    }
}
