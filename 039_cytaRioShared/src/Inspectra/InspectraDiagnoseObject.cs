/*
 * Holds diagnosis results split into a fixed number of sub-objects. Each sub-object carries band,
 * marker and combination result lists, an FFT result array, input parameters with time, and
 * average and sample counters. The lookup methods scan their list in order and return the first
 * entry with a matching number, or null. Every list and array starts null until a caller assigns
 * it.
 */
using System;
using System.Collections.Generic;

namespace cytaRio.Shared.Inspectra {
    [Serializable]
    public class InspectraDiagnoseObject {
        
        public List<InspectraSubDiagnoseObject> SubDiagnoseObjects;

        /// <summary>
        /// Pre-fills the list with that many empty sub-objects so that indexes 0 to n-1 can be used
        /// at once. Zero gives an empty list, and a negative count makes the List constructor
        /// throw.
        /// </summary>
        public InspectraDiagnoseObject(int nbSubDiagnoseObjects) {
            SubDiagnoseObjects = new List<InspectraSubDiagnoseObject>(nbSubDiagnoseObjects);
            for (int i = 0; i < nbSubDiagnoseObjects; i++) {
                SubDiagnoseObjects.Add(new InspectraSubDiagnoseObject());
            }
        }
    }

    [Serializable]
    public class InspectraSubDiagnoseObject {
        private List<BandResult> bandResults;
        private List<MarkerResult> markerResults;
        private List<CombinationResult> combinationResults;
        private double[] fftResult;
        private CInputWithTimeParameters[] inputWithTimeParameters;
        /// <summary>
        /// Starts false; only a caller setting FirstCalculationReady changes it.
        /// </summary>
        private bool firstCalculationReady = false;
        private int numberOfAverages;
        private int numberOfSamples;

        public InspectraSubDiagnoseObject() {
            
        }

        /// <summary>
        /// Returns null both when BandResults is unassigned and when no entry has the band number.
        /// With duplicate numbers, the earliest entry wins.
        /// </summary>
        public BandResult GetBandResultOfBand(int bandNumber) {
            if (BandResults == null) return null;
            foreach (var br in BandResults) {
                if ( br.BandNumber == bandNumber ) return br;
            }
            return null;
        }

        public MarkerResult GetMarkerResultOfMarker(int markerNumber) {
            if (MarkerResults == null) return null;
            foreach (var br in MarkerResults) {
                if (br.MarkerNumber == markerNumber) return br;
            }
            return null;
        }

        /// <summary>
        /// Despite its name, this matches on CombinationNumber in the combination list.
        /// </summary>
        public CombinationResult GetCombinationResultOfMarker(int combinationNumber) {
            if (CombinationResults == null) return null;
            foreach (var br in CombinationResults) {
                if (br.CombinationNumber == combinationNumber) return br;
            }
            return null;
        }

        public int NumberOfAverages {
            get { return numberOfAverages; }
            set { numberOfAverages = value; }
        }

        public int NumberOfSamples {
            get { return numberOfSamples; }
            set { numberOfSamples = value; }
        }

        public List<BandResult> BandResults {
            get { return bandResults; }
            set { bandResults = value; }
        }

        public List<MarkerResult> MarkerResults {
            get { return markerResults; }
            set { markerResults = value; }
        }

        public List<CombinationResult> CombinationResults {
            get { return combinationResults; }
            set { combinationResults = value; }
        }

        public double[] FFTResult {
            get { return fftResult; }
            set { fftResult = value; }
        }

        public CInputWithTimeParameters[] InputWithTimeParameters {
            get { return inputWithTimeParameters; }
            set { inputWithTimeParameters = value; }
        }

        public bool FirstCalculationReady {
            get { return firstCalculationReady; }
            set { firstCalculationReady = value; }
        }
    }
}
