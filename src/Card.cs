/*
 * An immutable card holding an id and its Air and Roll amounts, plus a comparer that orders cards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Card
{
	public int Id { get; private set; }
	public int Air { get; private set; }
	public int Roll { get; private set; }

	public Card(int id, int air, int roll)
	{
		this.Id = id;
		this.Air = air;
		this.Roll = roll;
	}

	/// <summary>
	/// The id is left out of the text.
	/// </summary>
	public override string ToString()
	{
		return string.Format("{0},{1}", Air, Roll);
	}

	/// <summary>
	/// Cards with both Air and Roll above zero sort after all the others. Within each group, cards
	/// are ordered by Air, then Roll, then Id. For example, (0,3) sorts before (2,1).
	/// </summary>
	public class CardSorter : IComparer<Card>
	{
		public int Compare(Card x, Card y)
		{
			if (x.Air > 0 && x.Roll > 0)
			{
				if (!(y.Air > 0 && y.Roll > 0))
					return 1;

				return CompareDefault(x, y);
			}

			if (y.Air > 0 && y.Roll > 0)
				return -1;

			return CompareDefault(x, y);
		}

		/// <summary>
		/// When useID is false, cards with equal Air and Roll compare as equal.
		/// </summary>
		public static int CompareDefault(Card x, Card y, bool useID = true) 
		{
			if (x.Air != y.Air) 
			{
				return x.Air.CompareTo(y.Air);
			} 
			else if (x.Roll != y.Roll) 
			{
				return x.Roll.CompareTo(y.Roll);
			}
			else if (useID) 
			{
				return x.Id.CompareTo(y.Id);
			}
			
			return 0;
		}
	}
}
