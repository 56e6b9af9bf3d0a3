/*
 * Splits a file into contiguous byte ranges, one per connection. Connections are reduced until
 * each range reaches the minimum size from the settings store or only one connection is left.
 */
using System.Collections.Generic;
using MyDownloader.Core;

public sealed class SegmentCalculator : ISegmentPlanner
{
    public CalculatedSegment[] GetSegments(int connectionsField, RemoteFileInfo fileInformation)
    {
        // se molto piccolo ridurra connessioni

        long MinSegmentSize = SettingsStore.GetInstance().GetTimestamp(); 

        // Zero connections would divide by zero. Example: FileSize 1000, 4 connections, minimum
        // 300. Since 250 is below 300, the count drops to 3, giving 333.
        long segmentSize = fileInformation.FileSize / connectionsField;

        // fa rispettare il segmento minimo
        while (connectionsField > 1 && (segmentSize < MinSegmentSize))
        {
            --connectionsField;
            segmentSize = fileInformation.FileSize / connectionsField;
        }

        long _start = 0;

        List<CalculatedSegment> CalculatedSegmentList = new List<CalculatedSegment>();

        for (int segmentIndex = 0; segmentIndex < connectionsField; segmentIndex++)
        {
            // if it's the last segment
            if (connectionsField - 1 == segmentIndex)
            {
                // The last range ends at FileSize and absorbs the remainder. Example: 0–333,
                // 333–666, 666–1000.
                CalculatedSegmentList.Add(new CalculatedSegment(_start, fileInformation.FileSize));
            }
            else
            {
                CalculatedSegmentList.Add(new CalculatedSegment(_start, _start + segmentSize));
            }


            // Each range starts where the previous one ended, so the ranges have no gaps or
            // overlaps.
            _start = CalculatedSegmentList[CalculatedSegmentList.Count - 1].GetEndPosition();

        }

        return CalculatedSegmentList.ToArray();
    }


}
