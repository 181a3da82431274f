using System;
using System.Collections.Generic;
using PriveRo.LidarAccessAPI.Core;

// The ISD files the engine holds open, by handle. Handles count from 1; 0 stands for no file.
internal static class LidarLayerCache
{
	private static Dictionary<UInt32, LidarLayer> layers = new Dictionary<UInt32, LidarLayer>();

	private static UInt32 lastHandle;

	internal static UInt32 Open(String fileName)
	{
		// Each open gets a handle and a layer of its own, of the type the file holds.
		LidarLayer layer;
		if (LidarLayer.GetLayerType(fileName) == LayerType.Vector)
		{
			layer = new VectorLayer();
		}
		else
		{
			layer = new RasterLayer();
		}
		layer.Open(fileName);
		lock (layers)
		{
			lastHandle++;
			layers.Add(lastHandle, layer);
			return lastHandle;
		}
	}

	internal static LidarLayer Find(UInt32 handle)
	{
		lock (layers)
		{
			LidarLayer layer;
			layers.TryGetValue(handle, out layer);
			return layer;
		}
	}

	internal static void Close(UInt32 handle)
	{
		LidarLayer layer;
		lock (layers)
		{
			if (!layers.TryGetValue(handle, out layer))
			{
				return;
			}
			layers.Remove(handle);
		}
		layer.Close();
	}
}
