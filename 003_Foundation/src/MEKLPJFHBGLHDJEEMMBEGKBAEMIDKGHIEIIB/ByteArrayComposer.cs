using Foundation.Common;

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Runtime.CompilerServices;

namespace MEKLPJFHBGLHDJEEMMBEGKBAEMIDKGHIEIIB
{
  /// <summary>
  /// Builds a byte payload by running stages in the order they were added; Freeze locks the stage
  /// list so later Append calls throw.
  /// </summary>
  internal class ByteArrayComposer
  {
    private abstract class Stage
    {
      /// <summary>
      /// Bits of the version mask this stage answers to; a stage runs only when it shares at least
      /// one set bit with the build's mask.
      /// </summary>
      private BitVector32 mask;

      protected abstract Stream Process(Stream stream);

      [MethodImpl(MethodImplOptions.NoInlining)]
      public Stream Apply(Stream stream, BitVector32 versionMask)
      {
        // A zero mask on either side means no shared bit, so the stage is skipped and the stream
        // passes through unchanged.
        if ((GetMask().Data & versionMask.Data) != 0)
        {
          return Process(stream);
        }
        return stream;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public BitVector32 GetMask()
      {
        return mask;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      public void SetMask(BitVector32 value)
      {
        mask = value;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      protected Stage()
      {
        // All bits set by default, so a stage without SetMask runs for any version mask with one
        // or more set bits.
        mask = new BitVector32(-1);
      }
    }

    private class BytesStage : Stage
    {
      private readonly byte[] bytes;

      [MethodImpl(MethodImplOptions.NoInlining)]
      public BytesStage(byte[] data)
      {
        bytes = data;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      protected override Stream Process(Stream stream)
      {
        stream.Write(bytes, 0, bytes.Length);
        return stream;
      }
    }

    private class BytesFactoryStage : Stage
    {
      private readonly Func<byte[]> factory;

      [MethodImpl(MethodImplOptions.NoInlining)]
      public BytesFactoryStage(Func<byte[]> bytesFactory)
      {
        factory = bytesFactory;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      protected override Stream Process(Stream stream)
      {
        byte[] array = factory();
        stream.Write(array, 0, array.Length);
        return stream;
      }
    }

    private class TransformStage : Stage
    {
      private readonly Func<byte[], byte[]> transform;

      [MethodImpl(MethodImplOptions.NoInlining)]
      public TransformStage(Func<byte[], byte[]> bytesTransform)
      {
        transform = bytesTransform;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      protected override Stream Process(Stream stream)
      {
        // The transform sees everything written so far, and its result replaces the stream, so
        // later stages append after the transformed bytes.
        byte[] data = ToByteArray(stream);
        data = transform.Invoke(data);
        // The new MemoryStream starts at position zero, so a following write overwrites the
        // transformed bytes from the start rather than appending.
        return new MemoryStream(data);
      }
    }

    private ICollection<Stage> stages;
    [MethodImpl(MethodImplOptions.NoInlining)]
    public ByteArrayComposer()
      : this(6)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ByteArrayComposer(int capacity)
    {
      stages = new List<Stage>(capacity);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ByteArrayComposer Append(byte[] data)
    {
      Guard.ThrowIfNullArgument(data, "SYSTEMROOT");
      EnsureNotFrozen();
      stages.Add(new BytesStage(data));
      return this;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ByteArrayComposer Append(Func<byte[]> factory)
    {
      Guard.ThrowIfNullArgument(factory, "USERPROFILE");
      EnsureNotFrozen();
      stages.Add(new BytesFactoryStage(factory));
      return this;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ByteArrayComposer Append(FBOBMIPPHENBICMKLHIHNGGJNKFCJJPNEGNM version, Func<byte[]> factory)
    {
      Guard.ThrowIfNullArgument(factory, "USERPROFILE");
      EnsureNotFrozen();
      ICollection<Stage> icollection = stages;
      BytesFactoryStage stage = new BytesFactoryStage(factory);
      // Only this overload narrows a stage to a version; the other Append overloads keep the
      // all-bits mask.
      stage.SetMask(version.NKLBANAHHCHEDACCBNMBKLBJMNPAKOOELJAL());
      icollection.Add(stage);
      return this;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ByteArrayComposer Append(Func<byte[], byte[]> transform)
    {
      Guard.ThrowIfNullArgument(transform, "TEMP");
      EnsureNotFrozen();
      stages.Add(new TransformStage(transform));
      return this;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ByteArrayComposer Freeze()
    {
      if (!stages.IsReadOnly)
      {
        // The cast holds only while stages is the List built in the constructor; once replaced by
        // the read-only wrapper, IsReadOnly skips this branch, so repeated Freeze calls are
        // harmless.
        stages = ((List<Stage>)stages).AsReadOnly();
      }
      return this;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void EnsureNotFrozen()
    {
      if (stages.IsReadOnly)
      {
        throw new InvalidOperationException("NUMBER OF PROCESSORS");
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public byte[] Build(FBOBMIPPHENBICMKLHIHNGGJNKFCJJPNEGNM version)
    {
      Stream memoryStream = new MemoryStream();
      // Each stage gets the stream returned by the one before, so a transform's new stream becomes
      // the input of every later stage.
      memoryStream = System.Linq.Enumerable.Aggregate(stages, memoryStream, (current, stage) => stage.Apply(current, version.NKLBANAHHCHEDACCBNMBKLBJMNPAKOOELJAL()));
      return ToByteArray(memoryStream);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static byte[] ToByteArray(Stream stream)
    {
      MemoryStream memoryStream = stream as MemoryStream;
      if (memoryStream != null)
      {
        return memoryStream.ToArray();
      }
      // For a non-MemoryStream the current position is taken as the content length, so the stream
      // must be positioned at its end.
      long position = stream.Position;
      stream.Seek(0L, SeekOrigin.Begin);
      byte[] array = new byte[position];
      stream.Read(array, 0, array.Length);
      return array;
    }
  }
}
