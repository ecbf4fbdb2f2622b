#!/usr/bin/env bash
# Starts the site: builds if needed, starts the SQL Server stand-in (127.0.0.1:14330) and
# Apache with mod_mono (127.0.0.1:8080, config host/apache.conf), then says where to browse.
set -euo pipefail
cd "$(dirname "$0")"
root="$(pwd)"

if ! command -v apache2 >/dev/null || [ ! -e /usr/lib/apache2/modules/mod_mono.so ] || ! command -v mod-mono-server4 >/dev/null; then
  export DEBIAN_FRONTEND=noninteractive
  apt-get update -q
  apt-get install -y -q mono-devel apache2 libapache2-mod-mono mono-apache-server4 libsqlite3-0
fi
[ -e web/bin/Web.dll ] || dotnet build Enterprise.sln -nologo -v q
[ -e stubs/SqlServer/bin/Debug/SqlServer.exe ] || dotnet build stubs/SqlServer/SqlServer.csproj -nologo -v q

export ENT_WEB="$root/web" ENT_RUN="${ENT_RUN:-/tmp/enterprise-web}"
# Apache serves web/ as www-data, which must be able to pass through every folder above it.
d="$root"; while [ "$d" != / ]; do chmod o+x "$d"; d="$(dirname "$d")"; done
mkdir -p "$ENT_RUN/home"
chown -R www-data:www-data "$ENT_RUN"
# SiteConfig saves the site's settings into web.config, as the site's user.
chown www-data web/web.config
# The folders that the site's code writes into (uploads, import templates, logs), as the site's user.
for d in FlexPaper/FileRoot FlexPaper/ZoomImage/UploadPhoto FlexPaper/ZoomImage/User/UserHeadImage \
  FileUpload/News FileUpload/BookGroup FileUpload/BookUserGroup FileUpload/contribute FileUpload/Company \
  Upload/FuncRoleManage Template Logs; do
  mkdir -p "web/$d"
done
chown -R www-data:www-data web/FlexPaper/FileRoot web/FlexPaper/ZoomImage web/FileUpload web/Upload web/Template web/Logs

if [ -x stubs/SqlServer/start.sh ]; then
  stubs/SqlServer/start.sh 14330 "$ENT_RUN/site.db"
fi

# Mail goes to web.config's EmailSend_SmtpServer:EmailSend_SmtpPort (127.0.0.1:2525), where a
# local SMTP sink stands in for the mail server and writes what it receives to mail.log.
if ! (exec 3<>/dev/tcp/127.0.0.1/2525) 2>/dev/null; then
  nohup python3 -W ignore -m smtpd -n -c DebuggingServer 127.0.0.1:2525 >"$ENT_RUN/mail.log" 2>&1 &
fi

# A running site stays up: Mono restarts the application itself when web/bin or web.config change.
if ! { [ -f "$ENT_RUN/apache.pid" ] && kill -0 "$(cat "$ENT_RUN/apache.pid")" 2>/dev/null; }; then
  apache2 -f "$root/host/apache.conf" -k start 9>&-
fi
# Waits (up to two minutes) for the home page, which also has Mono compile the first pages.
for _ in $(seq 1 120); do
  status="$( (exec 3<>/dev/tcp/127.0.0.1/8080 && printf 'GET / HTTP/1.0\r\nHost: 127.0.0.1\r\n\r\n' >&3 && head -1 <&3) 2>/dev/null || true)"
  case "$status" in *" 200 "*) break ;; esac
  sleep 1
done
echo "The site is at http://127.0.0.1:8080/ (logs: $ENT_RUN/error.log)"
