/*
 * Running-sum accumulators for each numeric type and Color, built through a reflection-based
 * factory. Create takes the first subclass of Accumulator<T> that ReflectionUtils.Subclasses
 * yields and caches a delegate to its parameterless constructor in a per-T static field, so later
 * calls skip the reflection. If no subclass is found, it caches a delegate that returns null. Each
 * subclass keeps one float, double or Color sum. Add and Sub change that sum, and Get rounds it
 * half-up, clamping most integer types to their range.
 */
namespace Beldero.Utils {
using System;
using System.Reflection;
using UnityEngine;
using System.Reflection.Emit;

#region Accumulator
/// <summary>
/// Static fields of a generic class exist once per closed type, so Accumulator&lt;byte&gt; and
/// Accumulator&lt;int&gt; each cache their own constructor.
/// </summary>
public abstract class Accumulator<T>
{
	// Simulate static constructor.
	private static Func<object[], object> constructor;
	/// <summary>
	/// Cached so a failed lookup replaces constructor with a non-null delegate, and Create does not
	/// scan again for that T.
	/// </summary>
	private static Func<object[], object> nullConstructor;
	public abstract void Reset();
	public abstract void Add(T value, float weight);
	public abstract void Add(T value);
	/// <summary>
	/// Subtracts the unweighted value, so it only reverses an Add made with weight 1.
	/// </summary>
	public abstract void Sub(T value);
	public abstract T    Get();
	public abstract T    Get(float scale);
	
	/// <summary>
	/// Every call returns a fresh instance from the cached delegate. Callers must handle null,
	/// which is returned when no subclass was found for T.
	/// </summary>
	public static Accumulator<T> Create()
	{
		#region if ( constructor == null  )
		if(Accumulator<T>.constructor == null)
		{
			    
			foreach (Type type in ReflectionUtils.Subclasses<Accumulator<T>>())
			{
				
					Accumulator<T>.constructor = new Func<object[], object>(type.GetConstructor(Type.EmptyTypes).Invoke);//No params in constructor
				// Only the first subclass is used, so which one wins depends on the order
				// Subclasses returns.
				break;//Creates the first Class that inherits Accumulator
			}
			
			if (Accumulator<T>.constructor == null)
			{
				if(Accumulator<T>.nullConstructor == null)
				{
					Accumulator<T>.nullConstructor = ( object[] objs) =>
					{
						
						return null;
					};
				}// if nullConstructor == null
				
				Accumulator<T>.constructor = Accumulator<T>.nullConstructor;//if constructor cannot be made make sure not to use it again by //passing an empty constructor
			}
		}
		// The delegate is called with no arguments, and the as cast turns the null-constructor
		// result into a null accumulator.
		return Accumulator<T>.constructor.Invoke(null) as Accumulator<T>;//invoke the delegate
		#endregion
		
		
	}
}

public class ByteAccumulator : Accumulator<byte>
{
    /// <summary>
    /// A float sum holds whole numbers exactly only up to 16,777,216, so long runs of adds can lose
    /// units.
    /// </summary>
    private float acc = 0f;

    public override void Reset()
    {
      this.acc = 0f;
    }

    public override void Add(byte value, float weight)
    {
      this.acc += value * weight;
    }

    public override void Add(byte value)
    {
      this.acc += value;
    }

    public override void Sub(byte value)
    {
      this.acc -= value;
    }

    public override byte Get()
    {
      // Adding 0.5 before the cast rounds half-up: 12.5 gives 13, a sum of -3 clamps to 0, and 300
      // clamps to 255.
      return (byte) Mathf.Clamp(this.acc + 0.5f, 0f, 255f);
    }

    public override byte Get(float scale)
    {
      // Scaling gives averages: a sum of 510 with scale 0.5 gives 255.5, which the cast truncates
      // to 255.
      return (byte) Mathf.Clamp(this.acc * scale + 0.5f, 0f, 255f);
    }
}// class byteAcc
public class SByteAccumulator : Accumulator<sbyte>
{
    private float acc = 0f;

    public override void Reset()
    {
      this.acc = 0f;
    }

    public override void Add(sbyte value, float weight)
    {
      this.acc += value * weight;
    }

    public override void Add(sbyte value)
    {
      this.acc += value;
    }

    public override void Sub(sbyte value)
    {
      this.acc -= value;
    }

    public override sbyte Get()
    {
      // Floor is needed because a cast truncates toward zero: -2.6 + 0.5 = -2.1 floors to -3,
      // where a bare cast would give -2.
      return (sbyte) Mathf.Clamp(Mathf.Floor(this.acc + 0.5f), -128f, 127f);
    }

    public override sbyte Get(float scale)
    {
      return (sbyte) Mathf.Clamp(Mathf.Floor(this.acc * scale + 0.5f), -128f, 127f);
    }
}// sByteAcc
public class UShortAccumulator : Accumulator<ushort>
{
    private float acc = 0f;

    public override void Reset()
    {
      this.acc = 0f;
    }

    public override void Add(ushort value, float weight)
    {
      this.acc += value * weight;
    }

    public override void Add(ushort value)
    {
      this.acc += value;
    }

    public override void Sub(ushort value)
    {
      this.acc -= value;
    }

    public override ushort Get()
    {
      // Same rounding as the byte version, with the range 0 to 65535.
      return (ushort) Mathf.Clamp(this.acc + 0.5f, 0f, 65535f);
    }

    public override ushort Get(float scale)
    {
      return (ushort) Mathf.Clamp(this.acc * scale + 0.5f, 0f, 65535f);
    }
}// uShortAcc
public class ShortAccumulator : Accumulator<short>
{
    private float acc = 0f;

    public override void Reset()
    {
      this.acc = 0f;
    }

    public override void Add(short value, float weight)
    {
      this.acc += value * weight;
    }

    public override void Add(short value)
    {
      this.acc += value;
    }

    public override void Sub(short value)
    {
      this.acc -= value;
    }

    public override short Get()
    {
      // Rounds like the sbyte version, with the range -32768 to 32767.
      return (short) Mathf.Clamp(Mathf.Floor(this.acc + 0.5f), -32768f, 32767f);
    }

    public override short Get(float scale)
    {
      return (short) Mathf.Clamp(Mathf.Floor(this.acc * scale + 0.5f), -32768f, 32767f);
    }
}// shortAcc

public class UIntAccumulator : Accumulator<uint>
{
    /// <summary>
    /// A double sum keeps whole numbers exact up to 2^53, far beyond the float used for the
    /// narrower types.
    /// </summary>
    private double acc; // Note: double

    public override void Reset()
    {
      this.acc = 0.0;
    }

    public override void Add(uint value, float weight)
    {
      this.acc += (double) value * weight;
    }

    public override void Add(uint value)
    {
      this.acc += value;
    }

    public override void Sub(uint value)
    {
      this.acc -= value;
    }

    public override uint Get()
    {
      // A negative sum saturates at zero; there is no clamp at the top.
      return (uint) Math.Max(this.acc + 0.5, 0.0);
    }

    public override uint Get(float scale)
    {
      return (uint) Math.Max(this.acc * scale + 0.5, 0.0);
    }
}// uIntAcc

public class IntAccumulator : Accumulator<int>
{
    private double acc; // Note: double

    public override void Reset()
    {
      this.acc = 0.0;
    }

    public override void Add(int value, float weight)
    {
      this.acc += (double) value * weight;
    }

    public override void Add(int value)
    {
      this.acc += value;
    }

    public override void Sub(int value)
    {
      this.acc -= value;
    }

    public override int Get()
    {
      // No clamp here. Floor rounds half-up for negatives too: -2.5 + 0.5 = -2.0 gives -2.
      return (int) Math.Floor(this.acc + 0.5);
    }

    public override int Get(float scale)
    {
      return (int) Math.Floor(this.acc * scale + 0.5);
    }
}// IntAccumulator

public class ULongAccumulator : Accumulator<ulong>
{
    private double acc;// Note: double
		
    public override void Reset()
    {
      this.acc = 0.0;
    }

    public override void Add(ulong value, float weight)
    {
      this.acc += (double) value * weight;
    }

    public override void Add(ulong value)
    {
      this.acc += value;
    }

    public override void Sub(ulong value)
    {
      this.acc -= value;
    }

    public override ulong Get()
    {
      return (ulong) Math.Max(this.acc + 0.5, 0.0);
    }

    public override ulong Get(float scale)
    {
      return (ulong) Math.Max(this.acc * scale + 0.5, 0.0);
    }
}//ulongacc

public class LongAccumulator : Accumulator<long>
{
    private double acc;//note: double

    public override void Reset()
    {
      this.acc = 0.0;
    }

    public override void Add(long value, float weight)
    {
      this.acc += (double) value * weight;
    }

    public override void Add(long value)
    {
      this.acc += value;
    }

    public override void Sub(long value)
    {
      this.acc -= value;
    }

    public override long Get()
    {
      // Rounds like the int version, with no clamp.
      return (long) Math.Floor(this.acc + 0.5);
    }

    public override long Get(float scale)
    {
      return (long) Math.Floor(this.acc * scale + 0.5);
    }
}// LongAccumulator

public class FloatAccumulator : Accumulator<float>
{
    private float acc = 0f;

    public override void Reset()
    {
      this.acc = 0f;
    }

    public override void Add(float value, float weight)
    {
      this.acc += value * weight;
    }

    public override void Add(float value)
    {
      this.acc += value;
    }

    public override void Sub(float value)
    {
      this.acc -= value;
    }

    public override float Get()
    {
      // Float and double sums are returned as they are, with no rounding or clamping.
      return this.acc;
    }

    public override float Get(float scale)
    {
      return this.acc * scale;
    }
}// floatACC
public class DoubleAccumulator : Accumulator<double>
{
    private double acc = 0f;

    public override void Reset()
    {
      this.acc = 0f;
    }

    public override void Add(double value, float weight)
    {
      this.acc += value * weight;
    }

    public override void Add(double value)
    {
      this.acc += value;
    }

    public override void Sub(double value)
    {
      this.acc -= value;
    }

    public override double Get()
    {
      return this.acc;
    }

    public override double Get(float scale)
    {
      return this.acc * scale;
    }
}// doubleACC

public class ColorAccumulator : Accumulator<Color>
{
    /// <summary>
    /// Each of the four channels, alpha included, is summed on its own with no clamping, so values
    /// above 1 are kept.
    /// </summary>
    private Color c;

    public override void Reset()
    {
      this.c = default(Color);
    }

    public override void Add(Color value, float weight)
    {
		this.c.r += value.r * weight;
		this.c.g += value.g * weight;
		this.c.b += value.b * weight;
		this.c.a += value.a * weight;
    }

    public override void Add(Color value)
    {
		this.c.r += value.r;
		this.c.g += value.g;
		this.c.b += value.b;
		this.c.a += value.a;
    }

    public override void Sub(Color value)
    {
		this.c.r -= value.r;
		this.c.g -= value.g;
		this.c.b -= value.b;
		this.c.a -= value.a;
    }

    public override Color Get()
    {
      return this.c;
    }

    public override Color Get(float scale)
    {
      // Color is a struct, so scaling this copy leaves the stored sum unchanged. Four colours
      // summed with scale 0.25 give their mean.
      Color c = this.c;
      c.r *= scale;
      c.g *= scale;
      c.b *= scale;
      c.a *= scale;
      return c;
    }
}
#endregion Accumulators

}// namespace Beldero.Utils
