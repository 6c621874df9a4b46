using UnityEngine;
using System;

namespace QuaveRia.UnityHelper.Models
{
    /// <summary>
    /// Represent the json file describing the stops and POI on the stops
    /// </summary>
    [Serializable]
    public class StopModelCollection
    {
        /// <summary>
        /// the name of the current tour
        /// </summary>
        public string TourName;

        /// <summary>
        /// deprecated, for the moment all ARPOI are loaded
        /// </summary>
        public string AdfUUID;

        /// <summary>
        /// the collection of stops
        /// </summary>
        public StopModel[] Data;
    }

    /// <summary>
    /// a stop
    /// </summary>
    [Serializable]
    public class StopModel
    {
        /// <summary>
        /// stopId of the stop
        /// </summary>
        public long StopID;

        /// <summary>
        /// the order of the stop in the tour (deprecated)
        /// </summary>
        public int Order;

        /// <summary>
        /// the name of the stop
        /// </summary>
        public string Name;

        /// <summary>
        /// the collection of pois on the stop
        /// </summary>
        public StopArPoiModel[] Pois;
    }


    /// <summary>
    /// a poi 
    /// </summary>
    [Serializable]
    public class StopArPoiModel
    {
        /// <summary>
        /// the id of the poi
        /// </summary>
        public long ArPoiId;

        /// <summary>
        /// the stop id where the stop must be placed
        /// </summary>
        public long StopId;

        /// <summary>
        /// the name of the poi
        /// </summary>
        public string Name;

        /// <summary>
        /// deprecated
        /// </summary>
        public string Type;

        /// <summary>
        /// position on the x axes
        /// </summary>
        public double PosX;

        /// <summary>
        /// position on the y axes
        /// </summary>
        public double PosY;

        /// <summary>
        /// position on the z axes
        /// </summary>
        public double PosZ;

        /// <summary>
        /// rotation on x axes in quaternion
        /// </summary>
        public double RotX;

        /// <summary>
        /// rotation on y axes in quaternion
        /// </summary>
        public double RotY;

        /// <summary>
        /// rotation on z axes in quaternion
        /// </summary>
        public double RotZ;

        /// <summary>
        /// rotation on w axes in quaternion
        /// </summary>
        public double RotW;

        /// <summary>
        /// is the poi has been placed by the operator
        /// </summary>
        public bool IsPlaced;

        /// <summary>
        /// the distance at wich the poi should appear
        /// </summary>
        public float VisibilityDistance;

        /// <summary>
        /// Blob reference url
        /// </summary>
        public string BlobReference;

        /// <summary>
        /// deprecated (comment of the poi)
        /// </summary>
        public string Comment;

        /// <summary>
        /// credits of the poi
        /// </summary>
        public string Credits;

        /// <summary>
        /// the order of the poi on the stop
        /// </summary>
        public int Order;

        /// <summary>
        /// the name of the thumbnail of the poi
        /// </summary>
        public string Thumbnail;

        /// <summary>
        /// the behavior of the poi
        /// </summary>
        public string Behavior;

        /// <summary>
        /// the name of the prefab to use, if not found will use the resource
        /// </summary>
        public string Prefab;
    }
}
