/*
 * Searches gamma or neutron measurements with one generic query. Each row is projected onto
 * FilterRow by matching property names, left-joined to its detector and capture device, narrowed
 * by the filled-in parts of a DBFilter, and turned into DBFilterResult objects. Everything up to
 * the ordering is translated to SQL, and the null handling of the joined rows happens in memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace SpectDB
{
    public partial class DBContext
    {
        /// <summary>
        /// The columns of a gamma or neutron measurement row that the filter reads.
        /// </summary>
        private class FilterRow
        {
            /// <summary>
            /// Every property here must exist with the same name and type on both measurement
            /// tables, because the projection binds each one by name and fails otherwise.
            /// </summary>
            public long MeasurementID { get; set; }
            public long DetectorID { get; set; }
            public long CaptureDeviceID { get; set; }
            public string Name { get; set; }
            public string Description { get; set; }
            public string LocationDescription { get; set; }
            public DateTime Created { get; set; }
            public DateTime ModifiedDate { get; set; }
            public DateTime AcquisitionDate { get; set; }
            public double RealTime { get; set; }
            public double LiveTime { get; set; }
        }

        public IEnumerable<DBFilterResult> GetFilteredMeasurements(DBFilter filter)
        {
            return GetFiltered(Measurements, filter);
        }

        public IEnumerable<DBFilterResult> GetFilteredNeutronMeasurements(DBFilter filter)
        {
            return GetFiltered(NeutronMeasurements, filter);
        }

        /// <summary>
        /// Empty strings and a detector type of -1 leave that part of the filter out. The dates
        /// apply to the created date, or to the modified date when the filter says so. Name and
        /// notes match anywhere in the text; serials and types match whole.
        /// </summary>
        private IEnumerable<DBFilterResult> GetFiltered<T>(IQueryable<T> table, DBFilter filter)
        {
            // Both measurement tables name these columns alike, so one projection serves both.
            ParameterExpression row = Expression.Parameter(typeof(T), "m");
            // For each FilterRow property p this builds m => new FilterRow { p = m.p, ... } as an
            // expression the query provider can translate, not as a compiled delegate.
            var toFilterRow = Expression.Lambda<Func<T, FilterRow>>(Expression.MemberInit(Expression.New(typeof(FilterRow)),
                typeof(FilterRow).GetProperties().Select(p => Expression.Bind(p, Expression.Property(row, p.Name)))), row);

            // DefaultIfEmpty keeps measurements with no matching detector or capture device,
            // leaving d or c null.
            var q = from m in table.Select(toFilterRow)
                    join d in Detectors on m.DetectorID equals d.DetectorID into dj
                    from d in dj.DefaultIfEmpty()
                    join c in CaptureDevices on m.CaptureDeviceID equals c.DBId into cj
                    from c in cj.DefaultIfEmpty()
                    select new { m, d, c };

            if (filter.ModifiedDate)
            {
                // Both date bounds are inclusive.
                q = q.Where(x => x.m.ModifiedDate >= filter.FromDate && x.m.ModifiedDate <= filter.ToDate);
            }
            else
            {
                q = q.Where(x => x.m.Created >= filter.FromDate && x.m.Created <= filter.ToDate);
            }
            if (!string.IsNullOrEmpty(filter.Name))
            {
                q = q.Where(x => x.m.Name.Contains(filter.Name));
            }
            if (!string.IsNullOrEmpty(filter.Notes))
            {
                q = q.Where(x => x.m.Description.Contains(filter.Notes));
            }
            if (!string.IsNullOrEmpty(filter.SerialNumber))
            {
                // In SQL a row with no detector has a null Serial, which never equals the filter
                // value, so such rows drop out once a detector condition is set; the capture
                // device conditions behave the same way.
                q = q.Where(x => x.d.Serial == filter.SerialNumber);
            }
            if (filter.DetectorType != -1)
            {
                q = q.Where(x => x.d.DetectorType == filter.DetectorType);
            }
            if (!string.IsNullOrEmpty(filter.CaptureDeviceSerial))
            {
                q = q.Where(x => x.c.CaptureSerial == filter.CaptureDeviceSerial);
            }
            if (!string.IsNullOrEmpty(filter.CaptureDeviceType))
            {
                q = q.Where(x => x.c.Type == filter.CaptureDeviceType);
            }

            // Ordering runs in SQL, and AsEnumerable moves the rest into memory, where a null d or
            // c can be tested; ToList runs the query once, here, and a missing detector or device
            // gives -1 or null.
            return q.OrderBy(x => x.m.MeasurementID).AsEnumerable().Select(x => new DBFilterResult
            {
                MeasurementID = x.m.MeasurementID,
                DetectorID = x.m.DetectorID,
                DetectorSerial = x.d == null ? null : x.d.Serial,
                DetectorType = x.d == null ? -1 : x.d.DetectorType,
                CaptureDeviceType = x.c == null ? null : x.c.Type,
                CaptureDeviceSerial = x.c == null ? null : x.c.CaptureSerial,
                Name = x.m.Name,
                Created = x.m.Created,
                Modified = x.m.ModifiedDate,
                AcquisitionDate = x.m.AcquisitionDate,
                Notes = x.m.Description,
                Location = x.m.LocationDescription,
                RealTime = x.m.RealTime,
                LiveTime = x.m.LiveTime
            }).ToList();
        }
    }
}
