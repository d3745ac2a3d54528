/*
 * Wraps a list of operation items so a DeltaPro export can be built by adding items and then
 * calling ToString, which joins each item's text in list order. The indexer, the enumerator and
 * Remove give access to the list, each with its own rules for out-of-range indexes, nulls and
 * missing items.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Telbebex.ExchangeDataService.Models.DeltaPro
{
    public class OperationModel : IEnumerable<OperationItemModel>
    {
        private List<OperationItemModel> operations;

        public OperationModel()
        {
            operations = new List<OperationItemModel>();
        }

        public OperationItemModel this[int index]
        {
            get
            {
                if (index > -1 && index < operations.Count)
                {
                    return operations[index];
                }
                return null;
            }
            // Assigning inserts rather than replaces. With three items, this[1] = x leaves four
            // items with x at position 1, and any index outside the list, such as -1 or 10,
            // appends.
            set
            {
                if (index > -1 && index < operations.Count)
                {
                    operations.Insert(index, value);                    
                }
                else
                {
                    operations.Add(value);
                }
            }
        }

        public IEnumerator<OperationItemModel> GetEnumerator()
        {
            foreach (var item in operations)
            {
                // Enumeration stops at the first null entry, so items after it are not returned.
                if (item == null) break;
                yield return item;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Add(OperationItemModel newOperationItem)
        {
            operations.Add(newOperationItem);
        }

        public bool Remove(OperationItemModel operationItem)
        {
            if (operations.Contains(operationItem))
            {
                operations.Remove(operationItem);
                return true;
            }
            return false;
        }

        public override string ToString()
        {
            string exchangeRow = string.Empty;
            foreach (var item in operations)
            {
                exchangeRow += item.ToString();
            }
            return exchangeRow;
        }
    }
}
