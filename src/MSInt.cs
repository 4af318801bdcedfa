/*
 * Hides an int by storing a random offset and the value plus that offset, so neither field holds
 * the plain number. Reading subtracts the offset. Every write and every operator draws a fresh
 * offset from one shared Random. Operators return new instances instead of changing an operand.
 */
using System;
using UnityEngine;

/// <summary>
/// Memory safe int.
/// </summary>
[System.Serializable]
public class MSInt
{
	[SerializeField]
	public Data64 d64;

	public MSInt( int d )
	{
		d64.data = 0;
		d64.pair = 0;
		setData( d );
	}	

	public MSInt( UInt64 d )
	{
		d64.data = 0;
		d64.pair = 0;
		setEncryptedData( d );
	}
	
	public static System.Random randomizer = new System.Random();
	public void setData( int d )
	{
		int r1, r2;
		if ( d < 0 )
		{
			r1 = int.MinValue;
			r2 = int.MaxValue - d;
		}
		else
		{
			r1 = int.MinValue + d;
			r2 = int.MaxValue;
		}			
		
		// For example, d = 5 with pair 100 stores data 105, and getData returns 105 - 100 = 5.
		d64.pair = randomizer.Next( r1, r2 );
		d64.data = d + d64.pair;
	}

	public int getData
	{
		get
		{
			return d64.data - d64.pair;
		}
	}

	public UInt64 getEncryptedData()
	{
		return d64.i64;
	}

	/// <summary>
	/// Takes the raw stored bits, decodes the value and stores it again under a new offset, so the
	/// stored form changes after loading.
	/// </summary>
	public void setEncryptedData( UInt64 d )
	{
		d64.i64 = d;
		setData( getData );
	}
	
	public override string ToString()
	{
		return getData + "";
	}
	
	// Implicit convert to int
	public static implicit operator int(MSInt m)
	{
		return m.getData;
	}
	
	// Addition with MSInt
	public static MSInt operator +(MSInt m1, MSInt m2)
	{
		return new MSInt( m1.getData + m2.getData );
	}
	
	// Addition with int
	public static MSInt operator +(MSInt m1, int m2)
	{
		return new MSInt( m1.getData + m2 );
	}
	
	public static MSInt operator -(MSInt m1, MSInt m2)
	{
		return new MSInt( m1.getData - m2.getData );
	}
	
	public static MSInt operator -(MSInt m1, int m2)
	{
		return new MSInt( m1.getData - m2 );
	}
	
	public static MSInt operator -(MSInt m1)
	{
		return new MSInt( -m1.getData );
	}
	
	public static MSInt operator *(MSInt m1, MSInt m2)
	{
		return new MSInt( m1.getData * m2.getData );
	}
}
