/*
 * Supplies immutable two- and four-element tuple classes with value equality. The == operator
 * compares items pairwise with object.Equals, and Equals, != and GetHashCode follow that same
 * rule. Unpack passes the items to a delegate in declaration order.
 */
using System;

/// <summary>
/// Tuple class, based off C# 4.0 Tuple. We take 4 as our upper bound.
/// </summary>
/// <typeparam name="T1">Type param 1.</typeparam>
/// <typeparam name="T2">Type param 2.</typeparam>
public sealed class Tuple<T1, T2>
{
	/// <summary>
	/// The fields are readonly and exposed only through getters, so an instance never changes after
	/// construction and its hash stays stable as a dictionary key.
	/// </summary>
	private readonly T1 item1;
	private readonly T2 item2;

	public Tuple(T1 item1, T2 item2) 
	{ 
		this.item1 = item1;
		this.item2 = item2;
	}

	public T1 Item1
	{
		get { return item1; }
	}
	
	public T2 Item2
	{
		get { return item2; }
	}
	
	public override string ToString()
	{
		return string.Format("Tuple({0}, {1})", Item1, Item2);
	}
	
	public override int GetHashCode()
	{
		// Items are combined with a 17/23 multiply-add, and a null item adds 0. Example: item
		// hashes 1 and 2 give (17*23+1)*23+2 = 9018. Overflow wraps silently.
		int h = 17;
		h = h * 23 + (Item1 == null ? 0 : Item1.GetHashCode());
		h = h * 23 + (Item2 == null ? 0 : Item2.GetHashCode());
		return h;
	}
	
	public override bool Equals(object o)
	{
		// The is test rejects null and anything other than this exact instantiation.
		if(!(o is Tuple<T1, T2>))
			return false;
		
		var t = (Tuple<T1, T2>) o;
		// Routes through the overloaded ==, so every equality path shares one rule.
		return this == t;
	}
	
	public bool Equals(Tuple<T1, T2> other)
	{
		return this == other;
	}
	
	/// <summary>
	/// Unpack the specified unpackerDelegate.
	/// </summary>
	/// <param name="unpackerDelegate">Unpacker delegate.</param>
	public void Unpack(Action<T1, T2> unpackerDelegate)
	{
		unpackerDelegate(Item1, Item2);
	}
	
	public static bool operator ==(Tuple<T1, T2> a, Tuple<T1, T2> b)
	{
		// ReferenceEquals is used here because == would call this operator again and recurse.
		if(ReferenceEquals(a, null))
			return ReferenceEquals(b, null);
		
		if(ReferenceEquals(b, null))
			return false;
		
		// object.Equals below already treats two nulls as equal and null against non-null as
		// unequal, in either order.
		if(a.item1 == null && b.item1 != null)
			return false;
		
		if(a.item2 == null && b.item2 != null)
			return false;
		
		return 
			object.Equals(a.item1, b.item1) && 
				object.Equals(a.item2, b.item2);
	}
	
	public static bool operator !=(Tuple<T1, T2> a, Tuple<T1, T2> b)
	{
		return !(a == b);
	}	
}

/// <summary>
/// Tuple class, based off C# 4.0 Tuple. We take 4 as our upper bound.
/// </summary>
/// <typeparam name="T1">Type param 1.</typeparam>
/// <typeparam name="T2">Type param 2.</typeparam>
/// <typeparam name="T3">Type param 3.</typeparam>
/// <typeparam name="T4">Type param 4.</typeparam>
public sealed class Tuple<T1, T2, T3, T4>
{
	private readonly T1 item1;
	private readonly T2 item2;
	private readonly T3 item3;
	private readonly T4 item4;
	
	public Tuple(T1 item1, T2 item2, T3 item3, T4 item4) 
	{ 
		this.item1 = item1;
		this.item2 = item2;
		this.item3 = item3;
		this.item4 = item4;
	}

	public T1 Item1
	{
		get { return item1; }
	}
	
	public T2 Item2
	{
		get { return item2; }
	}
	
	public T3 Item3
	{
		get { return item3; }
	}
	
	public T4 Item4
	{
		get { return item4; }
	}
	
	public override int GetHashCode()
	{
		int h = 17;
		h = h * 23 + (Item1 == null ? 0 : Item1.GetHashCode());
		h = h * 23 + (Item2 == null ? 0 : Item2.GetHashCode());
		h = h * 23 + (Item3 == null ? 0 : Item3.GetHashCode());
		h = h * 23 + (Item4 == null ? 0 : Item4.GetHashCode());
		return h;
	}
	
	public override bool Equals(object o)
	{
		// Requires the exact runtime type, so null or any other tuple shape compares unequal.
		if(o == null || o.GetType() != typeof(Tuple<T1, T2, T3, T4>))
			return false;
		
		var t = (Tuple<T1, T2, T3, T4>) o;
		return this == t;
	}
	
	/// <summary>
	/// Unpack the specified unpackerDelegate.
	/// </summary>
	/// <param name="unpackerDelegate">Unpacker delegate.</param>
	public void Unpack(Action<T1, T2, T3, T4> unpackerDelegate)
	{
		unpackerDelegate(Item1, Item2, Item3, Item4);
	}
	
	/// <summary>
	/// Follows the same rule as the two-item operator, extended to four items, all of which must
	/// match.
	/// </summary>
	public static bool operator ==(Tuple<T1, T2, T3, T4> a, Tuple<T1, T2, T3, T4> b)
	{
		if(ReferenceEquals(a, null))
			return ReferenceEquals(b, null);
		
		if(ReferenceEquals(b, null))
			return false;
		
		if(a.item1 == null && b.item1 != null)
			return false;
		
		if(a.item2 == null && b.item2 != null)
			return false;
		
		if(a.item3 == null && b.item3 != null)
			return false;
		
		if(a.item4 == null && b.item4 != null)
			return false;
		
		return 
			object.Equals(a.item1, b.item1) && 
				object.Equals(a.item2, b.item2) && 
				object.Equals(a.item3, b.item3) && 
				object.Equals(a.item4, b.item4);
	}
	
	public static bool operator !=(Tuple<T1, T2, T3, T4> a, Tuple<T1, T2, T3, T4> b)
	{
		return !(a == b);
	}	
}
