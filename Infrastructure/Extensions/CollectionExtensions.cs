/*
 * Conversion and copy helpers for sale, VAT, image and catalogue collections. Most helpers copy
 * references into a fresh collection rather than duplicating elements. The IItemCode overload is
 * the exception: it refills an existing collection with per-item clones. The ParseToList overloads
 * turn operation items into SaleProductModel lists.
 */
using System.Collections;
using System.Collections.ObjectModel;
using Avalonia.Media.Imaging;
using Bitmap = Avalonia.Media.Imaging.Bitmap;
using Image = Avalonia.Media.IImage;
using System.Collections.Generic;
using System.Linq;
using Infrastructure.Models.UnoModels;
using System.IO;
using BuildingBlocks.Services;
using Telbebex.DeviceService.Models;
using BuildingBlocks.Services.Payment;
using BuildingBlocks.Services.Models;
using BuildingBlocks.Repositories.Models;
using BuildingBlocks.Services.Document;
using Telbebex.CommonLibrary;
using PrinterService.Models;

namespace Infrastructure.Extensions;

public static class CollectionExtensions
{
    /// <summary>
    /// Entries whose Item.Id is zero or negative are dropped, here and in the overload below.
    /// </summary>
    public static List<SaleProductModel> ParseToList(this IList<IOperationItem> products)
    {
        List<SaleProductModel> saleProducts = new ();
        foreach (IOperationItem operationItem in products)
        {
            if (operationItem.Item.Id > 0)
            {
                saleProducts.Add(operationItem.ParseTo<SaleProductModel>());
            }
        }
        return saleProducts;
    }
    public static List<SaleProductModel> ParseToList(this IList<IBaseOperationDetails> products)
    {
        List<SaleProductModel> saleProducts = new();
        foreach (IBaseOperationDetails operationItem in products)
        {
            if (operationItem.Item.Id > 0)
            {
                // The VAT group's value is rounded to two places with MathRound before building
                // the VATModel, so a rate of 19.999 becomes 20.00.
                saleProducts.Add(new SaleProductModel 
                {
                    Id= operationItem.Item.Id,
                    Name = operationItem.Item.Name,
                    Quantity = operationItem.Qty,
                    Price = operationItem.Price,
                    Discount = operationItem.Discount,
                    VAT = new VATModel(
                        operationItem.Item.VATGroup.Code,
                        operationItem.Item.VATGroup.Name,
                        operationItem.Item.VATGroup.Value.MathRound(2))
                });
            }
        }
        return saleProducts;
    }

    /// <summary>
    /// Returns the first entry whose Item.Id equals item.Id, or null when none does.
    /// </summary>
    public static IOperationItem Contains(this ObservableCollection<IOperationItem> collection, IItem item)
    {
        return collection.Where(c => c.Item.Id == item.Id).FirstOrDefault();
    }
    /// <summary>
    /// Rates are compared with exact float equality, with no tolerance applied; returns null when
    /// no record matches.
    /// </summary>
    public static IVATRecord Contains(this IList<IVATRecord> vATs, float vATRate)
    {
        return vATs.Where(v => v.VATRate == vATRate).FirstOrDefault();
    }
    /// <summary>
    /// Copies references only; the new collection holds the same image instances.
    /// </summary>
    public static ObservableCollection<Image> Clone(this List<Image> images)
    {
        ObservableCollection<Image> cloned = new();
        foreach (Image img in images)
        {
            cloned.Add(img);
        }
        return cloned;
    }
    public static ObservableCollection<Bitmap> Clone(this List<Bitmap> images)
    {
        ObservableCollection<Bitmap> cloned = new();
        foreach (Bitmap img in images)
        {
            cloned.Add(img);
        }
        return cloned;
    }
    /// <summary>
    /// foreach casts each element of the untyped list to TItem, so an element of another type
    /// throws InvalidCastException.
    /// </summary>
    public static IList<TItem> Copy<TItem>(this IList list)
    {
        IList<TItem> result = new List<TItem>();
        foreach (TItem item in list)
        {
            result.Add(item);
        }
        return result;
    }
    public static IList<TItem> CLone<TItem>(this IList<TItem> list)
    {
        IList<TItem> result = new List<TItem>();
        foreach (TItem item in list)
        {
            result.Add(item);
        }
        return result;
    }

    /// <summary>
    /// Each stream is closed and disposed right after it is decoded, so the caller's streams cannot
    /// be used afterwards.
    /// </summary>
    public static List<Bitmap> ConvertToImageList(this List<Stream> imageStreams)
    {
        List<Bitmap> images = new ();
        foreach (Stream imageStream in imageStreams)
        {
            images.Add(new Bitmap(imageStream));
            imageStream.Close();
            imageStream.Dispose();
        }
        return images;
    }

    public static IList<IGroup> Clone(this IList<UnoGroupModel> unoGroups)
    {
        IList<IGroup> cloneGroupList = new List<IGroup>();
        foreach (UnoGroupModel unoGroup in unoGroups)
        {
            cloneGroupList.Add(unoGroup);
        }
        return cloneGroupList;
    }

    /// <summary>
    /// The extended collection is the target: it is cleared first and then filled with Clone() of
    /// each source entry, so passing the same collection for both leaves it empty.
    /// </summary>
    public static void Clone(this ObservableCollection<IItemCode> itemCodes, ObservableCollection<IItemCode> clonedItemsCodes)
    {
        itemCodes.Clear();
        foreach (IItemCode itemCode in clonedItemsCodes)
        {
            itemCodes.Add(itemCode.Clone());
        }
    }

    public static int IndexOf<T>(this IReadOnlyList<T> list, T item)
    {
        for (int i = 0; i < list.Count; i++)
        {
            // Null entries are skipped, so looking up null returns -1 even when the list contains
            // null.
            if (list[i] != null && list[i].Equals(item))
            {
                return i;
            }
        }
        return -1; // Item not found in the list
    }
}
