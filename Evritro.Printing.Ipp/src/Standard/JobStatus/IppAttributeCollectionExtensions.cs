/*
 * Extension getters that fetch typed job status attributes from an IppAttributeCollection, or from
 * any IIppAttributeCollectionProperty through its Attributes collection. Each interface overload
 * forwards to the collection overload, and each collection overload uses the target type's
 * implicit conversion from IppAttributeCollection to do the search. The date and time getters also
 * take an optional default factory: when the lookup yields null and a factory is given, they build
 * the attribute from the factory's value, add it to the collection and return it. Later calls then
 * find that added attribute instead of calling the factory again.
 */
using System;
using Evritro.Printing.Ipp.Attribute;

namespace Evritro.Printing.Ipp.Standard.JobStatus
{
    public static class IppAttributeCollectionExtensions
    {
        /// <summary>
        /// Forwards to the collection overload, so both entry points share one lookup and the same
        /// add-on-miss behaviour.
        /// </summary>
        public static DateTimeAtCompleted? GetDateTimeAtCompleted(this IIppAttributeCollectionProperty collection, Func<DateTimeOffset>? defaultValue=null)
        {
            return GetDateTimeAtCompleted(collection.Attributes, defaultValue);
        }
        public static DateTimeAtCompleted? GetDateTimeAtCompleted(this IppAttributeCollection collection, Func<DateTimeOffset>? defaultValue=null)
        {
            // The cast runs DateTimeAtCompleted's conversion, which searches by name, group and
            // DateTime tag.
            var v= (DateTimeAtCompleted?)collection;
            if (v != null)
                return v;

            // With no factory, a missing attribute gives null and the collection stays as it was.
            if (defaultValue == null)
                return null;

            // The factory is called only on a miss. The new wrapper is assigned to v, then passed
            // to Add, so the caller and the collection share one attribute.
            collection.Add(v = new DateTimeAtCompleted(defaultValue()));

            return v;
        }

        public static DateTimeAtCreation? GetDateTimeAtCreation(this IIppAttributeCollectionProperty collection, Func<DateTimeOffset>? defaultValue=null)
        {
            return GetDateTimeAtCreation(collection.Attributes, defaultValue);
        }
        /// <summary>
        /// Same find-or-add flow as GetDateTimeAtCompleted, for the creation time. A found
        /// attribute is returned even if a factory is given.
        /// </summary>
        public static DateTimeAtCreation? GetDateTimeAtCreation(this IppAttributeCollection collection, Func<DateTimeOffset>? defaultValue=null)
        {
            var v = (DateTimeAtCreation?)collection;
            if (v != null)
                return v;

            if (defaultValue == null)
                return null;

            // The factory runs only when the attribute is missing, and the result is stored in the
            // collection as well as returned.
            collection.Add(v = new DateTimeAtCreation(defaultValue()));

            return v;
        }

        public static DateTimeAtProcessing? GetDateTimeAtProcessing(this IIppAttributeCollectionProperty collection, Func<DateTimeOffset>? defaultValue=null)
        {
            return GetDateTimeAtProcessing(collection.Attributes, defaultValue);
        }
        /// <summary>
        /// Same find-or-add flow for the processing time. A null factory with a missing attribute
        /// returns null.
        /// </summary>
        public static DateTimeAtProcessing? GetDateTimeAtProcessing(this IppAttributeCollection collection, Func<DateTimeOffset>? defaultValue=null)
        {
            var v = (DateTimeAtProcessing?)collection;
            if (v != null)
                return v;

            if (defaultValue == null) 
                return null;

            // Adding the new attribute makes the next call find it instead of calling the factory
            // again.
            collection.Add(v = new DateTimeAtProcessing(defaultValue()));

            return v;
        }

        public static JobId? GetJobId(this IIppAttributeCollectionProperty collection)
        {
            return collection.Attributes.GetJobId();
        }
        /// <summary>
        /// Has no default parameter. JobId's conversion goes through FindAttributeOrAdd, and the
        /// JobId constructor fills an attribute that has no value with a random id.
        /// </summary>
        public static JobId? GetJobId(this IppAttributeCollection collection)
        {
            return (JobId?)collection;
        }

        public static JobOriginatingUserName? GetJobOriginatingUserName(this IIppAttributeCollectionProperty collection)
        {
            return collection.Attributes.GetJobOriginatingUserName();
        }
        public static JobOriginatingUserName? GetJobOriginatingUserName(this IppAttributeCollection collection)
        {
            return (JobOriginatingUserName?)collection;
        }

        public static JobPrinterUri? GetJobPrinterUri(this IIppAttributeCollectionProperty collection)
        {
            return collection.Attributes.GetJobPrinterUri();
        }
        public static JobPrinterUri? GetJobPrinterUri(this IppAttributeCollection collection)
        {
            return (JobPrinterUri?)collection;
        }

        public static JobState? GetJobState(this IIppAttributeCollectionProperty collection)
        {
            return collection.Attributes.GetJobState();
        }
        public static JobState? GetJobState(this IppAttributeCollection collection)
        {
            return (JobState?)collection;
        }

        public static JobStateReasons? GetJobStateReasons(this IIppAttributeCollectionProperty collection)
        {
            return collection.Attributes.GetJobStateReasons();
        }
        public static JobStateReasons? GetJobStateReasons(this IppAttributeCollection collection)
        {
            return (JobStateReasons?)collection;
        }

        public static TimeAtCompleted? GetTimeAtCompleted(this IIppAttributeCollectionProperty collection, Func<DateTimeOffset>? defaultValue=null)
        {
            return GetTimeAtCompleted(collection.Attributes, defaultValue);
        }
        /// <summary>
        /// Find-or-add flow: a found value returns at once, and the factory is used only on a miss.
        /// </summary>
        public static TimeAtCompleted? GetTimeAtCompleted(this IppAttributeCollection collection, Func<DateTimeOffset>? defaultValue=null)
        {
            var v = (TimeAtCompleted?)collection;

            if (v != null)
                return v;

            if (defaultValue == null) 
                return null;

            // The factory's DateTimeOffset is handed to the TimeAtCompleted constructor, and the
            // result is added to the collection.
            collection.Add(v = new TimeAtCompleted(defaultValue()));

            return v;
        }

        public static TimeAtCreation? GetTimeAtCreation(this IIppAttributeCollectionProperty collection, Func<DateTimeOffset>? defaultValue=null)
        {
            return GetTimeAtCreation(collection.Attributes, defaultValue);
        }
        public static TimeAtCreation? GetTimeAtCreation(this IppAttributeCollection collection, Func<DateTimeOffset>? defaultValue=null)
        {
            var v = (TimeAtCreation?)collection;

            if (v != null)
                return v;

            if (defaultValue == null) 
                return null;
            
            // The new TimeAtCreation is both added and returned, so later lookups find it.
            collection.Add(v = new TimeAtCreation(defaultValue()));

            return v;
        }

        public static TimeAtProcessing? GetTimeAtProcessing(this IIppAttributeCollectionProperty collection, Func<DateTimeOffset>? defaultValue=null)
        {
            return GetTimeAtProcessing(collection.Attributes, defaultValue);
        }
        public static TimeAtProcessing? GetTimeAtProcessing(this IppAttributeCollection collection, Func<DateTimeOffset>? defaultValue=null)
        {
            var v = (TimeAtProcessing?)collection;

            if (v != null)
                return v;

            if (defaultValue == null) 
                return null;
            
            // The factory result is stored in the collection, so the next call takes the found
            // path.
            collection.Add(v = new TimeAtProcessing(defaultValue()));

            return v;
        }
    }
}
