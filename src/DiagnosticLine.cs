using System;

namespace BoatCaptainMap
{
    /// <summary>
    /// Builds one log line's readings on top of the previous line's. Position, speed, temperature,
    /// voltage and both headings carry over when this line lacks them. The differential GPS flag
    /// and the date do not carry over and start fresh on every line.
    /// </summary>
    class DiagnosticLine
    {
        // data storage
        public bool m_bDifferentialGPS;
        public bool m_bParsedOK;
        public bool m_bPositionData;
        public bool m_bNewTargetHeading;
        public double m_dLatitude;
        public double m_dLongitude;
        public double m_dTargetHeading;
        public double m_dCurrentHeading;
        public double m_dBoatSpeed;
        public double m_dBoatTemperature;
        public double m_dBatteryVoltage;
        public DateTime m_date;

        // constructor
        public DiagnosticLine(string sLine, DiagnosticLine prevLine)
        {
            // initialise
            m_dLatitude = 0;
            m_dLongitude = 0;
            m_dBoatSpeed = 0;
            m_dBoatTemperature = 0;
            m_dBatteryVoltage = 0;
            m_dCurrentHeading = 0;
            m_dTargetHeading = 0;
            m_bDifferentialGPS = false;

            // first copy across or initialise any data which has not been changed
            if(prevLine!=null)
            {
                // Carried-over values are copied before any parsing, so anything this line
                // supplies overwrites them. m_bDifferentialGPS is deliberately left out, so it is
                // true only when this line's own status says so.
                m_dLatitude = prevLine.m_dLatitude;
                m_dLongitude = prevLine.m_dLongitude;
                m_dBoatSpeed = prevLine.m_dBoatSpeed;
                m_dBoatTemperature = prevLine.m_dBoatTemperature;
                m_dBatteryVoltage = prevLine.m_dBatteryVoltage;
                m_dCurrentHeading = prevLine.m_dCurrentHeading;
                m_dTargetHeading = prevLine.m_dTargetHeading;
            }


            // assume the line is parsed fine unless this is overwritten
            m_bParsedOK = true;

            // the only constant field is the date and time at the start of the line
            if (!ParseDateAndTime(sLine))
            {
                // A bad timestamp does not stop parsing. The rest of the line is still read,
                // m_date keeps its default value, and only m_bParsedOK records the failure.
                m_bParsedOK = false;
            }

            // cover off on whether there is boat position text in this line of text
            if (isBoatPositionText(sLine))
            {
                // set the flag
                m_bPositionData = true;

                // parse the text
                if (!ParseBoatPosition(sLine))
                {
                    m_bParsedOK = false;
                }

                // boat speed in knots
                ParseBoatSpeed(sLine);

                // boat heading in degrees
                ParseBoatHeading(sLine);

                // boat temp in degrees celcius with a poor resolution
                ParseBoatTemp(sLine);
}
else
{
                // reset the flag
                m_bPositionData = false;
            }

            // cover off on whether this is a new target heading
            if (isChangingHeadingText(sLine))
            {
                // set the flag
                m_bNewTargetHeading = true;


                // parse the text
                m_dTargetHeading = ParseTargetHeading(sLine);
            }
            else
            {
                // reset the flag
                m_bNewTargetHeading = false;
            }

            // cover off on whether there is an updated heading
            if (isUpdatedHeading(sLine))
            {
                // parse the text
                m_dCurrentHeading = ParseHeadingDuringTurn(sLine,m_dTargetHeading);
            }

            // battery voltage is a cleaner way to find it
            if (isBatteryVoltage(sLine))
            {
                // Whatever is returned here replaces the carried-over voltage, including 0 when
                // parsing fails.
                m_dBatteryVoltage = ParseBatteryVoltage(sLine);
            }

        }

        // parse date and time
        private bool ParseDateAndTime(string sLine)
        {
            // find the first '-' character that delineates the year
            int iYearIndex = sLine.IndexOf('-');
            if (iYearIndex < 0)
            {
                return false;
            }

            // parse the year text
            int iYear = 0;
            string sYear = sLine.Substring(0, iYearIndex);
            if (!Int32.TryParse(sYear, out iYear))
            {
                return false;
            }
            
            // find the second '-' character that delineates the day of the month
            int iMonthIndex = sLine.IndexOf('-', iYearIndex + 1);
            if (iMonthIndex < 0)
            {
                return false;
            }

            // parse the month text
            int iMonth = 0;
            string sMonth = sLine.Substring(iYearIndex + 1, iMonthIndex - iYearIndex - 1);
            if (!Int32.TryParse(sMonth, out iMonth))
            {
                return false;
            }

            // find the ',' character that delineates the day in the month
            int iDayIndex = sLine.IndexOf(',', iMonthIndex + 1);
            if (iDayIndex < 0)
            {
                return false;
            }

            // parse the day text
            int iDay = 0;
            string sDay = sLine.Substring(iMonthIndex + 1, iDayIndex - iMonthIndex - 1);
            if (!Int32.TryParse(sDay, out iDay))
            {
                return false;
            }

            // find the ':' character that delineates the hour in the day
            int iHourIndex = sLine.IndexOf(':', iDayIndex + 1);
            if (iHourIndex < 0)
            {
                return false;
            }

            // parse the hour text
            int iHour = 0;
            string sHour = sLine.Substring(iDayIndex + 1, iHourIndex - iDayIndex - 1);
            if (!Int32.TryParse(sHour, out iHour))
            {
                return false;
            }

            // find the ':' character that delineates the minute in the hour
            int iMinuteIndex = sLine.IndexOf(':', iHourIndex + 1);
            if (iMinuteIndex < 0)
            {
                return false;
            }

            // parse the minute text
            int iMinute = 0;
            string sMinute = sLine.Substring(iHourIndex + 1, iMinuteIndex - iHourIndex - 1);
            if (!Int32.TryParse(sMinute, out iMinute))
            {
                return false;
            }

            // find the ' ' character that delineates the seconds in the day
            int iSecondIndex = sLine.IndexOf(' ', iMinuteIndex + 1);
            if (iSecondIndex < 0)
            {
                return false;
            }

            // parse the second text
            int iSecond = 0;
            string sSecond = sLine.Substring(iMinuteIndex + 1, iSecondIndex - iMinuteIndex - 1);
            if (!Int32.TryParse(sSecond, out iSecond))
            {
                return false;
            }

            // save the date and time
            m_date = new DateTime(iYear, iMonth, iDay, iHour, iMinute, iSecond);

            // if we got here all parsed OK
            return true;
}

        // function to ensure that we have a full four satellite spot fix
        private bool isBoatPositionText(string sLine)
        {
            // look for identifying string
            string sPOS = "pos =";
            if(sLine.IndexOf(sPOS)<0)
            {
                return false;
            }
            string sSAT = "satellites used =";
            int iSIndex = sLine.IndexOf(sSAT);
            // The fix is rejected only when a satellite count is both present and parsed below 4.
            // A line with no count, or with an unreadable count, still counts as position text.
            if (iSIndex >= 0)
            {
                int iStartOfSATNums = iSIndex + sSAT.Length;

                int iDotIndex = sLine.IndexOf('.', iStartOfSATNums + 1);
                // With no '.' after it, the count is unreadable.
                if (iDotIndex < 0) return true;

                // The count is read from one character past the '=' up to the next '.', so
                // "satellites used = 7." gives "7".
                string satNums = sLine.Substring(iStartOfSATNums + 1, iDotIndex - iStartOfSATNums - 1);
                int iSatNums = 0;
                if (Int32.TryParse(satNums, out iSatNums))
                {
                    if (iSatNums < 4)
                        return false;
                }
            }

            // if we got here, we found the string and more than four satellites were used.
            return true;
        }

        // function to parse boat position from the end of the diag log text line
        private bool ParseBoatPosition(string sLine)
        {
            string sPOS = "pos =";
            string sSTAT = "status = ";

            // look for identifying string
            int iPosIndex = sLine.IndexOf(sPOS);
            if (iPosIndex<0)
            {
                return false;
            }

            // look for comma after position
            int iCommaIndex = sLine.IndexOf(',', iPosIndex + 1);
            if (iCommaIndex < 0)
            {
                return false;
            }

            // find the next comma or semicolon which determines the end of the longitude value
            int iEndOfLonIndex = sLine.IndexOf(';', iPosIndex + 1);
            // The longitude ends at a ';' only if that ';' comes after the latitude comma.
            // Otherwise the next comma ends it. If neither exists, the line is rejected.
            if (iEndOfLonIndex < iCommaIndex)
            {
                iEndOfLonIndex = sLine.IndexOf(',', iCommaIndex + 1);
                if (iEndOfLonIndex < iCommaIndex)
                {
                    return false;
                }
            }

            // extract the latitude value
            int iStartOfLat = iPosIndex + sPOS.Length;
            string sLat = sLine.Substring(iStartOfLat, iCommaIndex - iStartOfLat);
            string sLon = sLine.Substring(iCommaIndex + 1, iEndOfLonIndex - iCommaIndex - 1);
            
            // parse the lat and lon values
            if (!Double.TryParse(sLat, out m_dLatitude))
            {
                return false;
            }
            if (!Double.TryParse(sLon, out m_dLongitude))
            {
                return false;
            }

            // now check for differential correction status
            int iStatusIndex = sLine.IndexOf(sSTAT);
            // The status text runs to the end of the line. Any trailing characters make TryParse
            // fail, leaving iStatus at 0 so no differential fix is reported. Only values above 1
            // count as differential.
            if(iStatusIndex>0)
            {
                int iStatus = 0;
                iStatusIndex += sSTAT.Length;
                string parsedStatus = sLine.Substring(iStatusIndex);
                Int32.TryParse(parsedStatus, out iStatus);
                if(iStatus>1)
                {
                    m_bDifferentialGPS = true;
                }
            }

            // if we got here all parsed OK
            return true;
        }

        // function tp determine when a heading is sent to the boat
        private bool isChangingHeadingText(string sLine)
        {
            // look for identifying string
            string sHEAD = "Turning to heading =";
            if (sLine.IndexOf(sHEAD) >= 0)
            {
                // found what we want
                return true;
            }

            // if we got here we didn't find what we were looking for
            return false;
        }

        // function to parse target heading from the end of the diag log text line
        private double ParseTargetHeading(string sLine)
        {
            // look for identifying string
            string sHEAD = "Turning to heading =";
            int iHeadIndex = sLine.IndexOf(sHEAD);
            int iStartOfHeading = iHeadIndex + sHEAD.Length;
            string sHeading = sLine.Substring(iStartOfHeading, sLine.Length - iStartOfHeading);
            double dTargetHeading = 0;
            Double.TryParse(sHeading, out dTargetHeading);
            return dTargetHeading;
        }

        // function tp determine when an updated heading is sent to the boat
        private bool isUpdatedHeading(string sLine)
        {
            // look for identifying string
            string sHEAD = "dHeadingDif =";
            if (sLine.IndexOf(sHEAD) >= 0)
            {
                // found what we want
                return true;
            }

            // if we got here we didn't find what we were looking for
            return false;
        }

        // function to parse speed from the boat position line
        private bool ParseBoatSpeed(string sLine)
        {
            // look for identifying string
            string sSPEED = "speed =";
            int iSpeedIndex = sLine.IndexOf(sSPEED);
            if(iSpeedIndex<0)
            {
                return false;
            }

            // look for kts
            int iKtsIndex = sLine.IndexOf("kts",iSpeedIndex+1);
            if (iKtsIndex < 0)
            {
                return false;
            }
            int iStartOfSpeed = iSpeedIndex + sSPEED.Length;
            string sBoatSpeed = sLine.Substring(iStartOfSpeed, iKtsIndex - iStartOfSpeed);
            // TryParse writes 0 into the field when it fails, so an unreadable speed replaces the
            // carried-over value with 0 rather than keeping it.
            return Double.TryParse(sBoatSpeed, out m_dBoatSpeed);
        }

        // function to parse heading from the boat position line
        private bool ParseBoatHeading(string sLine)
        {
            // look for identifying string
            string sHEAD = "heading =";
            int iHeadIndex = sLine.IndexOf(sHEAD);
            if (iHeadIndex < 0)
            {
                return false;
            }

            // look for end marker character
            int iDegreesIndex = sLine.IndexOf("deg;", iHeadIndex + 1);
            if (iDegreesIndex<0)
            {
                return false;
            }

            // parse heading
            int iStartOfHeading = iHeadIndex + sHEAD.Length;
            // The "- 1" drops the character just before "deg;", so "heading = 123.4 deg;" yields "
            // 123.4". Double.TryParse accepts the leading space by default.
            string sHeading = sLine.Substring(iStartOfHeading, iDegreesIndex-iStartOfHeading-1);
            return Double.TryParse(sHeading, out m_dCurrentHeading);
        }

        // function to parse temp from the boat position line
        private bool ParseBoatTemp(string sLine)
        {
            // look for identifying string
            string sTMP = "temp =";
            int iTmpIndex = sLine.IndexOf(sTMP);
            if (iTmpIndex<0)
            {
                return false;
            }

            // look for end marker character
            int iDegIndex = sLine.IndexOf("deg C", iTmpIndex+1);
            if (iDegIndex<0)
            {
                return false;
            }

            // parse temp
            int iStartOfTemp = iTmpIndex + sTMP.Length;
            // As with heading, the character before "deg C" is dropped, so "temp = 21 deg C"
            // yields " 21".
            string sBoatTemp = sLine.Substring(iStartOfTemp, iDegIndex - iStartOfTemp-1);
            return Double.TryParse(sBoatTemp, out m_dBoatTemperature);
        }

        // function to parse heading during turn from the dHeadingDiff line
        private double ParseHeadingDuringTurn(string sLine, double dPrevTargetHeading)
        {
            // look for identifying string
            string sHEAD = "dHeadingDif =";
            int iHeadIndex = sLine.IndexOf(sHEAD);
            // Falling back to the target heading means the current heading snaps to the target
            // when no usable difference is found.
            if (iHeadIndex < 0) return dPrevTargetHeading;

            // look for end marker character
            int iCommaIndex = sLine.IndexOf(',', iHeadIndex + 1);
            if (iCommaIndex < 0) return dPrevTargetHeading;

            // parse heading
            int iStartOfHeading = iHeadIndex + sHEAD.Length;
            // The length stops one character short of the comma, so the character just before the
            // comma is left out of the number text.
            string sHeadingDif = sLine.Substring(iStartOfHeading, iCommaIndex - iStartOfHeading -1);

            // if we have a valid heading difference value then overwrite the current heading
            double dHeadingDif = 0;
            if (!Double.TryParse(sHeadingDif, out dHeadingDif))
            {
                return dPrevTargetHeading;
            }

            // calculate the current heading
            double dCurrentHeading = dPrevTargetHeading + dHeadingDif;
            // Only one wrap is applied, so results stay within 0 to 360 only when the target plus
            // difference lies between -360 and 720. For example, 350 + 20 = 370 becomes 10, and 10
            // + -30 = -20 becomes 340.
            if(dCurrentHeading<0)
            {
                dCurrentHeading += 360.0;
            }
            else if(dCurrentHeading>=360)
            {
                dCurrentHeading -= 360.0;
            }

            // return heading
            return dCurrentHeading;
        }

        // function to determine when a battery voltage is reported by the boat
        private bool isBatteryVoltage(string sLine)
        {
            // look for identifying string
            string sBATT = "Battery Voltage:";
            if (sLine.IndexOf(sBATT) >= 0)
            {
                // found what we want
                return true;
            }

            // if we got here we didn't find what we were looking for
            return false;
        }

        // function to parse Battery voltage from the Battery Voltage log text line
        private double ParseBatteryVoltage(string sLine)
        {
            // look for identifying string
            string sBATT = "Battery Voltage:";
            int iBatIndex = sLine.IndexOf(sBATT);
            // Returning 0 here still overwrites the stored voltage, because the caller assigns the
            // result unconditionally.
            if (iBatIndex < 0) return 0.0;

            // look for end marker character
            int iVoltIndex = iBatIndex + sBATT.Length;
            int iVIndex = sLine.IndexOf('V', iVoltIndex);
            if (iVIndex < 0) return 0.0;

            // parse voltage
            string sVoltage = sLine.Substring(iVoltIndex, iVIndex - iVoltIndex -1);
            double dBoatVoltage = 0;
            Double.TryParse(sVoltage, out dBoatVoltage);
            return dBoatVoltage;
        }
    }
}
